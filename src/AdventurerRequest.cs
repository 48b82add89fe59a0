/*
 * Keeps the client's list of owned adventurers in step with the server over Photon. AddAdventurer,
 * GetAdventurer and UpdateAdventurer each build a byte-keyed parameter dictionary and send it
 * under this component's OpCode. The server's reply comes back through OnOperationResponse, which
 * stores the returned adventurers in the shared API.ownedAdventurers field. Other code then reads
 * that field.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common.Tools;
using Common.Model;
using LitJson;
using Common;

public class AdventurerRequest : Request
{

    public AdventurerRequest()
    {
    }
    /// <summary>
    /// Left empty because this component sends through its named methods, so a DefaultRequest call
    /// sends nothing.
    /// </summary>
    public override void DefaultRequest()
    {
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        switch ((OperationCode)operationResponse.OperationCode)
        {
            case OperationCode.Adventurer:
                // Add, Select and Update all end the same way: the adventurers parameter
                // overwrites API.ownedAdventurers. Any other sub code, or any other operation
                // code, leaves it unchanged.
                switch (operationResponse.Parameters.GetParameter<SubCode>(ParameterCode.SubCode, false))
                {
                    case SubCode.Add:
                        API.ownedAdventurers = operationResponse.Parameters.GetParameter<Common.Model.Adventurer>(ParameterCode.adventurers, true);
                        break;
                    case SubCode.Select:
                        API.ownedAdventurers = operationResponse.Parameters.GetParameter<Common.Model.Adventurer>(ParameterCode.adventurers, true);
                        break;
                    case SubCode.Update:
                        API.ownedAdventurers = operationResponse.Parameters.GetParameter<Common.Model.Adventurer>(ParameterCode.adventurers, true);
                        break;
                }
                break;
        }
    }
    public void AddAdventurer(Common.Model.Adventurer adventurer)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Add);
        // The model goes over the wire as a LitJson string, not as an object.
        d.Add((byte)ParameterCode.adventurers, JsonMapper.ToJson(adventurer));
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void GetAdventurer()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Select);
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void UpdateAdventurer(Common.Model.Adventurer adventurer)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.adventurers, JsonMapper.ToJson(adventurer));
        // Unlike Add and Select, the sub code is passed to the SendRequest overload as its own
        // argument and is not put in the dictionary.
        PhotonEngine.Instance.SendRequest(OpCode, SubCode.Update, d);
    }
}
