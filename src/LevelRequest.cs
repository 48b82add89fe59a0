/*
 * Keeps the player's level record in step with the server. Same pattern as the adventurer request:
 * AddLevel, GetLevel and UpdateLevel send byte-keyed parameters under this component's OpCode.
 * Each Add, Select or Update reply stores the returned Level in the shared API.level field.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common.Tools;
using Common.Model;
using LitJson;
using Common;

public class LevelRequest : Request
{
    public LevelRequest()
    {
    }
    /// <summary>
    /// Left empty because the named methods do the sending, so a DefaultRequest call sends nothing.
    /// </summary>
    public override void DefaultRequest()
    {
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        switch ((OperationCode)operationResponse.OperationCode)
        {
            case OperationCode.Level:
                // All three handled sub codes overwrite API.level with the returned Level. Other
                // sub codes are ignored.
                switch (operationResponse.Parameters.GetParameter<SubCode>(ParameterCode.SubCode, false))
                {
                    case SubCode.Add:
                        API.level = operationResponse.Parameters.GetParameter<Level>(ParameterCode.level, true);
                        break;
                    case SubCode.Select:
                        API.level = operationResponse.Parameters.GetParameter<Level>(ParameterCode.level, true);
                        break;
                    case SubCode.Update:
                        API.level = operationResponse.Parameters.GetParameter<Level>(ParameterCode.level, true);
                        break;
                }
                break;
        }
    }
    public void AddLevel(Level level)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Add);
        d.Add((byte)ParameterCode.level, JsonMapper.ToJson(level));
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void GetLevel()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Select);
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void UpdateLevel(Level level)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.level, JsonMapper.ToJson(level));
        // The Update sub code is passed as a separate SendRequest argument and is not put in the
        // dictionary.
        PhotonEngine.Instance.SendRequest(OpCode, SubCode.Update, d);
    }
}
