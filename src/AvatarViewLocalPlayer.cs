using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The local player's avatar, with the party leader's crown and the ready tick beside it. It hands
/// itself to LocalAvatarPresenter once its dependencies are injected.
/// </summary>
internal sealed class AvatarViewLocalPlayer : MonoBehaviour, IInitialize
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
}
