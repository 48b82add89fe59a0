/*
 * Base class for every client operation. A subclass is tied to one OperationCode and is registered
 * with PhotonEngine from Start until it is destroyed. It builds its outgoing parameters in
 * DefaultRequest or its own methods and handles the server's reply in OnOperationResponse.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Common;

public abstract class Request : MonoBehaviour
{
    public OperationCode OpCode;

    public abstract void DefaultRequest();

    public abstract void OnOperationResponse(OperationResponse operationResponse);

    /// <summary>
    /// Subclasses that override Start call base.Start first, or they are never registered with
    /// PhotonEngine.
    /// </summary>
    public virtual void Start()
    {
        PhotonEngine.Instance.AddRequest(this);
    }

    public void OnDestroy()
    {
        PhotonEngine.Instance.RemoveRequest(this);
    }
}
