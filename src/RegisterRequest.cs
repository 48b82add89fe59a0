/*
 * Sends a new account's username, password and recovery answer. The reply's debug message goes
 * into API.userJson, and the return code is passed to the RegisterPanel on the same GameObject.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common;

public class RegisterRequest : Request
{
    [HideInInspector]
    public string username;
    [HideInInspector]
    public string password;
    [HideInInspector]
    public string forget;

    private RegisterPanel registerPanel;

    public override void Start()
    {
        base.Start();
        registerPanel = GetComponent<RegisterPanel>();
    }

    /// <summary>
    /// The three fields must be filled before this is called; they are sent exactly as they stand.
    /// </summary>
    public override void DefaultRequest()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.Username, username);
        d.Add((byte)ParameterCode.Password, password);
        d.Add((byte)ParameterCode.Forget, forget);

        PhotonEngine.Peer.OpCustom((byte)OpCode, d, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        // Written whatever the return code, so a failed registration also replaces API.userJson.
        API.userJson = operationResponse.DebugMessage;
        registerPanel.OnRegisterResponse(returnCode);
    }
}
