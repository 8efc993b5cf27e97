using UnityEngine;
using Svelto.SignalChain;

internal sealed class UIToggleButtonBroadcaster : MonoBehaviour
{
    /// <summary>
    /// The listener parent to broadcast the activation message to
    /// </summary>
    public Transform listenerParent;

    /// <summary>
    /// The object to toggle the active state, defaults to the object containing this component if not set
    /// </summary>
    public GameObject toggleObject;
    
    private void Awake()
    {
        if(toggleObject == null)
        {
            toggleObject = gameObject;
        }
    }

    public void OnClick()
    {
        SignalChain signalChain = new SignalChain(listenerParent);
        // Each click makes a new SignalChain and sends the toggle target to the listeners under
        // listenerParent. Awake uses this object when no target is set.
        signalChain.Broadcast(toggleObject);
    }
}
