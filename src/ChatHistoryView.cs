/*
 * Routes Payload messages from the signal chain to the injected controller and calls its
 * PeriodicUpdate every frame. The text list on this object is cleared in Awake, so it starts
 * empty.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

[RequireComponent(typeof(BetterUITextList))]
sealed class ChatHistoryView : MonoBehaviour, IChainListener
{
    BetterUITextList    _textList;
	
	public float		fadeTime = 10f;
	
	[Inject]
	internal ChatHistoryController presenter    { private get; set; }
	
	public BetterUITextList	textList    { get { return _textList; } }	

    void Awake()
	{
		_textList = GetComponent<BetterUITextList>();
		_textList.Clear();
	}

    public void Listen(object message)
    {
        if( message is Payload )
		{
			presenter.HandleEvent((Payload)message);
		}
    }
	
	void Update()
	{
		presenter.PeriodicUpdate();
	}
}
