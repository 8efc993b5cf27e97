using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The avatar selection screen's panel: a button for each preset avatar, and the file browser of
/// the upload. It hands itself to the screen once injected, and what reaches it goes there.
/// </summary>
internal sealed class AvatarSelectionView : MonoBehaviour, IInitialize, IChainListener
{
	/// <summary>
	/// A preset avatar's button: a click sends its index.
	/// </summary>
	internal sealed class PresetButton : MonoBehaviour
	{
		public int index;

		private void OnClick()
		{
			new BubbleSignal<AvatarSelectionView>(transform).Dispatch(index);
		}
	}

	public FileBrowser fileBrowser;

	[Inject]
	internal AvatarSelectionScreen Screen { private get; set; }

	public void OnDependenciesInjected()
	{
		Screen.SetView(this);
	}

	public void Listen(object message)
	{
		Screen.HandleMessage(message);
	}
}
