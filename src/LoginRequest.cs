/*
 * Sends the login credentials set on this component and handles the reply. The server's debug
 * message goes into API.userJson, a successful login records the username on PhotonEngine, and the
 * return code is then handed to the LoginPanel on the same GameObject.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common;

public class LoginRequest : Request
{
    [HideInInspector]
    public string Username;
    [HideInInspector]
    public string Password;

    private LoginPanel loginPanel;

    public override void Start()
    {
        base.Start();
        loginPanel = GetComponent<LoginPanel>();
    }

    /// <summary>
    /// Username and Password must be set before this is called; whatever the fields hold is sent as
    /// is.
    /// </summary>
    public override void DefaultRequest()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.Username, Username);
        d.Add((byte)ParameterCode.Password, Password);
        PhotonEngine.Peer.OpCustom((byte)OpCode, d, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        // Stored before the return code is checked, so a failed login also overwrites
        // API.userJson.
        API.userJson = operationResponse.DebugMessage;
        if (returnCode == ReturnCode.Success)
        {
            // Uses the field's value at reply time, which is the name that was sent unless the
            // field changed while the request was pending.
            PhotonEngine.username = Username;
        }
        loginPanel.OnLoginResponse(returnCode);
    }
}
