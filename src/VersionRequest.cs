/*
 * Checks the client version with the server as soon as the component starts. It sends
 * Application.version, and a Failed reply makes the Version component on the same GameObject show
 * its notice panel.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class VersionRequest : Request
{
    public override void Start()
    {
        base.Start();
        // Registered first, so the reply to this immediate send can reach OnOperationResponse.
        DefaultRequest();
    }

    public override void DefaultRequest()
    {
        string version = Application.version;
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.VersionCode, version);

        PhotonEngine.Peer.OpCustom((byte)OpCode, d, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        // Only Failed brings up the panel; every other return code is ignored.
        if (returnCode == ReturnCode.Failed)
        {
            GetComponent<Version>().SpawnVersionPanel();
        }
    }
}
