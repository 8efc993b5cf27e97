using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The local player's avatar, with the party leader's crown and the ready tick beside it. It hands
/// itself to LocalAvatarPresenter once its dependencies are injected, and passes it what reaches it:
/// the party's leader state and a click on the avatar.
/// </summary>
internal sealed class AvatarViewLocalPlayer : MonoBehaviour, IInitialize, IChainListener
{
	public UITexture Texture;

	public UISprite PartyLeaderCrown;

	public UISprite GreenTick;

	[Inject]
	internal LocalAvatarPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.Initialize(this);
	}

	public void Listen(object message)
	{
		Presenter.HandleMessage(message);
	}
}
