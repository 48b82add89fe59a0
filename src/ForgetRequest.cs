/*
 * Sends the username, new password and recovery answer for the forgotten-password operation, then
 * passes the server's return code to the ForgetPanel on the same GameObject.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common;

public class ForgetRequest : Request
{
    [HideInInspector]
    public string Username;
    [HideInInspector]
    public string Password;
    [HideInInspector]
    public string Forget;
    private ForgetPanel forgetPanel;
    public override void Start()
    {
        // Registers with PhotonEngine before the panel reference is looked up.
        base.Start();
        forgetPanel = GetComponent<ForgetPanel>();
    }

    public override void DefaultRequest()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.Username, Username);
        d.Add((byte)ParameterCode.Password, Password);
        d.Add((byte)ParameterCode.Forget, Forget);

        // The third argument asks Photon to send the operation reliably.
        PhotonEngine.Peer.OpCustom((byte)OpCode, d, true);

    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        forgetPanel.OnLoginResponse(returnCode);
    }
}
