/*
 * Holds the one Photon connection and routes its traffic. Awake stores the component in Instance
 * and keeps its object across scene loads. Start opens a TCP peer to serverAddress, and each
 * Update pumps it with Service, which delivers replies and events to the callbacks below. Requests
 * and events register one per code, and a reply goes to the request filed under its code; replies
 * that no request claims are parked in static API fields.
 */
using System.Collections.Generic;
using Common;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonEngine : MonoBehaviour, IPhotonPeerListener
{
    public static PhotonEngine Instance;
    public static PhotonPeer Peer;
    public static string username;

    public string serverAddress = "127.0.0.1:5055";
    public string applicationName = "GameServer";

    private Dictionary<OperationCode, Request> RequestDict = new Dictionary<OperationCode, Request>();
    private Dictionary<EventCode, BaseEvent> EventDict = new Dictionary<EventCode, BaseEvent>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        Peer.Connect(serverAddress, applicationName);
    }

    void Update()
    {
        Peer.Service();
    }

    void OnDestroy()
    {
        if (Peer != null)
        {
            Peer.Disconnect();
        }
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        Request request;
        if (RequestDict.TryGetValue((OperationCode)operationResponse.OperationCode, out request))
        {
            request.OnOperationResponse(operationResponse);
        }
        else
        {
            // No request of this scene answers it: LogoManager reads it from API.
            API.operationCode = (OperationCode)operationResponse.OperationCode;
            API.returnCode = (ReturnCode)operationResponse.ReturnCode;
            API.userJson = operationResponse.DebugMessage;
        }
    }

    public void OnEvent(EventData eventData)
    {
        BaseEvent e;
        if (EventDict.TryGetValue((EventCode)eventData.Code, out e))
        {
            e.OnEvent(eventData);
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        Debug.Log(statusCode);
    }

    public void AddRequest(Request request)
    {
        // Indexer assignment: a later request with the same code replaces the earlier one, and
        // RemoveRequest drops the code no matter which request is filed under it.
        RequestDict[request.OpCode] = request;
    }

    public void RemoveRequest(Request request)
    {
        RequestDict.Remove(request.OpCode);
    }

    public void AddEvent(BaseEvent e)
    {
        EventDict[e.EventCode] = e;
    }

    public void RemoveEvent(BaseEvent e)
    {
        EventDict.Remove(e.EventCode);
    }

    public void SendRequest(OperationCode operationCode, Dictionary<byte, object> parameters)
    {
        Peer.OpCustom((byte)operationCode, parameters, true);
    }

    public void SendRequest(OperationCode operationCode, SubCode subCode, Dictionary<byte, object> parameters)
    {
        // Adds SubCode to the caller's dictionary, which must not already hold that key, or Add
        // throws.
        parameters.Add((byte)ParameterCode.SubCode, subCode);
        SendRequest(operationCode, parameters);
    }
}
