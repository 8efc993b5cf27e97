/*
 * Chain listener that copies the text of chat payloads whose kind matches eventType into the
 * attached UILabel. Other kinds and objects that aren't a Payload are ignored.
 */
using Svelto.SignalChain;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
class ShowTextOnChatEvent : MonoBehaviour, IChainListener
{
	public Payload.ChatEventType eventType = Payload.ChatEventType.GameInfoEvent;

    private UILabel _label;

    public void Listen(object obj)
    {
        if (obj is Payload)
        {
            Payload chatEvent = (Payload)obj;

            if (chatEvent.GetKind() == eventType)
            {
                // The label is looked up on the first matching event and cached for later ones.
                if (_label == null)
                {
                    _label = GetComponent<UILabel>();
                }
                
              _label.text = chatEvent.GetValueString();
            }
        }
    }
}
