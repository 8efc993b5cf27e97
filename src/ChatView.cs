using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The chat window. It takes the layout of the screen under it: garage, build mode (with a narrow
/// layout below a screen width), battle queue, end of battle and custom game; and it can be
/// maximised or minimised. Chat events from its parts reach the chat presenter, and the
/// presenter's events go down to every part.
/// </summary>
class ChatView : MonoBehaviour, IChainRoot, IChainListener
{
	/// <summary>
	/// Where the chat window sits and how big it is in one layout.
	/// </summary>
	[System.Serializable]
	public class Style
	{
		public Vector3 position;
		public Vector2 size;
		public int horizontalLowResThreshold;
	}

	public Style garageModeStyle;
	public Style buildModeStyle;
	public Style buildModeLowResStyle;
	public Style battleQueueStyle;
	public Style endBattleStyle;
	public Style customGameStyle;
	public Vector2 maximizedSize;
	public Vector2 minimizedSize;

	public UIWidget window;

	/// <summary>
	/// Shown only while the chat has focus.
	/// </summary>
	public GameObject[] enabledElementsOnFocus = new GameObject[0];

	[Inject]
	internal SocialChatPresenter presenter { private get; set; }

	public void Listen(object message)
	{
		presenter.OnChatEvent(message);
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}

	public void DeepBroadcast(Payload.ChatEventType type, object data)
	{
		new SignalChain(transform).DeepBroadcast(new Payload(type, data));
	}

	public void BubbleTargetedDispatch(Payload.ChatEventType type, object data)
	{
		new SignalChain(transform).Send(new Payload(type, data));
	}

	public void ApplyGarageModeStyle() { ApplyStyle(garageModeStyle); }
	public void ApplyBuildModeHighResStyle() { ApplyStyle(buildModeStyle); }
	public void ApplyBuildModeLowResStyle() { ApplyStyle(buildModeLowResStyle); }
	public void ApplyBattleQueueStyle() { ApplyStyle(battleQueueStyle); }
	public void ApplyEndBattleStyle() { ApplyStyle(endBattleStyle); }
	public void ApplyCustomGameStyle() { ApplyStyle(customGameStyle); }

	public void Maximize()
	{
		SetSize(maximizedSize);
	}

	public void Minimize()
	{
		SetSize(minimizedSize);
	}

	private void ApplyStyle(Style style)
	{
		if (style == null)
		{
			return;
		}
		transform.localPosition = style.position;
		SetSize(style.size);
	}

	private void SetSize(Vector2 size)
	{
		if (window != null)
		{
			window.width = (int)size.x;
			window.height = (int)size.y;
		}
	}
}
