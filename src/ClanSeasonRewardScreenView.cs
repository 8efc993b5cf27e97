using Robocraft.GUI;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The screen that shows the clan's season rewards: the clan's avatar, name and season, the robits
/// won and the experience of the player, of the clan on average and in total, and the confirm
/// button. It plays an animation as it opens and as it closes. Its presenter is handed this view
/// once injection completes.
/// </summary>
internal sealed class ClanSeasonRewardScreenView : MonoBehaviour, IChainRoot, IChainListener, IInitialize
{
	[Inject]
	internal ClanSeasonRewardPresenter presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		presenter.SetView(this);
	}

	/// <summary>
	/// The messages that its parts send up go to its presenter.
	/// </summary>
	public void Listen(object message)
	{
		if (message is GenericComponentMessage)
		{
			presenter.OnViewMessage((GenericComponentMessage)message);
		}
	}

	public readonly string VIEW_NAME = Mothership.ClanSeasonRewardScreenComponentNames.ROOT_VIEW_NAME;

	public GameObject confirmButton;
	public GameObject clanAvatar;
	public GameObject clanSeasonLabel;
	public GameObject clanNameLabel;
	public GameObject robitsLabel;
	public GameObject personalSeasonExperienceLabel;
	public GameObject averageSeasonExperienceLabel;
	public GameObject totalSeasonExperienceLabel;

	public Animation screenAnimation;
	public AnimationClip openAnimation;
	public AnimationClip closeAnimation;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeInHierarchy;
	}

	public void PlayOpenAnimation()
	{
		Play(openAnimation);
	}

	public void PlayCloseAnimation()
	{
		Play(closeAnimation);
	}

	public bool CurrentAnimationFinished()
	{
		return screenAnimation == null || !screenAnimation.isPlaying;
	}

	public void DeepBroadcastDownMessage(GenericComponentMessage message)
	{
		new SignalChain(transform).DeepBroadcast(message);
	}

	private void Play(AnimationClip clip)
	{
		if (screenAnimation != null && clip != null)
		{
			screenAnimation.Play(clip.name);
		}
	}
}
