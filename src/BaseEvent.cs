/*
 * Base class for scene components that receive Photon server events; each one registers itself
 * with PhotonEngine while it is alive.
 */
using UnityEngine;
using Common;


public abstract class BaseEvent : MonoBehaviour
{
    public EventCode EventCode;

    public abstract void OnEvent(ExitGames.Client.Photon.EventData eventData);
    /// <summary>
    /// A subclass that overrides Start must call base.Start, or it is never registered and OnEvent
    /// is not called.
    /// </summary>
    public virtual void Start()
    {
        PhotonEngine.Instance.AddEvent(this);
    }
    public void OnDestroy()
    {
        PhotonEngine.Instance.RemoveEvent(this);
    }
}
