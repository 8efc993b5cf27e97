using Fabric;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Plays the music of a world: the intro when it starts, then one of its loops. Switching to a
/// loop stops the music that played before. The audio events are set on the scene's object. Once
/// injected, it hands itself to the battle's music controller (a test drive has none).
/// </summary>
internal sealed class MusicManager : MonoBehaviour, IInitialize
{
	[Inject]
	internal IChatHandler2 MusicController { private get; set; }

	public string introEvent;

	public string mainLoopEvent;

	public string secondaryLoopEvent;

	public string endGameLoopEvent;

	private string playing;

	void IInitialize.OnDependenciesInjected()
	{
		if (MusicController != null)
		{
			MusicController.SetMusicManager(this);
		}
	}

	public void StartMusic()
	{
		Play(introEvent);
	}

	public void SwitchToMainLoop()
	{
		Play(mainLoopEvent);
	}

	public void SwitchToSecondaryLoop()
	{
		Play(secondaryLoopEvent);
	}

	public void SwitchToEndGameLoop()
	{
		Play(endGameLoopEvent);
	}

	private void Play(string audioEvent)
	{
		if (audioEvent == playing)
		{
			return;
		}
		if (!string.IsNullOrEmpty(playing))
		{
			EventManager.Instance.PostEvent(playing, EventAction.StopSound, gameObject);
		}
		playing = audioEvent;
		if (!string.IsNullOrEmpty(audioEvent))
		{
			EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, gameObject);
		}
	}
}
