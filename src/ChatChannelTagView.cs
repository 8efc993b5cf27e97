/*
 * Forwards Payload messages from the signal chain to the injected presenter, which updates this
 * object's UILabel; other message types are ignored.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
class ChatChannelTagView : MonoBehaviour, IChainListener
{
	private UILabel _label;
	
	[Inject]
	internal ChatChannelTagPresenter presenter	{ private get; set; }
	
	public UILabel			label		{ get { return _label; } }


    void Awake()
	{
		_label = GetComponent<UILabel>();
		// With encoding off, NGUI shows markup in the text literally instead of parsing it.
		_label.supportEncoding = false;
    }

    public void Listen(object message)
    {
        if( message is Payload )
		{
			presenter.UpdateLabel((Payload)message);
		}
    }
}
