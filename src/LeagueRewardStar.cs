/*
 * Controls one league reward star: it finds the Animation among its children and plays, or reports
 * the length of, one of four named clips for the enter, awarded, lost and exit states. Initialise
 * must run before the other methods because they all read the cached Animation, and hiding the
 * star just deactivates its object.
 */
using Fabric;
using UnityEngine;

#pragma warning disable 108,114

internal sealed partial class LeagueRewardStar : MonoBehaviour
{
	private Animation _animation;
	public string starEnterAnimation = StringLookup.Lookup(1458759862);
	public string starAwardedAnimation = StringLookup.Lookup(1458759862);
	public string starLostAnimation = StringLookup.Lookup(1458759862);
	public string starExitAnimation = StringLookup.Lookup(1458759862);

	public void Initialise()
	{
		_animation = GetComponentInChildren<Animation>();
	}

	/// <summary>
	/// Returns the chosen clip's length in seconds, or 0 for a state not listed, so a caller can
	/// wait exactly that long before the next step.
	/// </summary>
	public float GetStarAnimationWaitTime(StarAnimationType animationType)
	{
		switch (animationType)
		{
		case StarAnimationType.Enter:
			return _animation[starEnterAnimation].length;
		case StarAnimationType.Awarded:
			return _animation[starAwardedAnimation].length;
		case StarAnimationType.Lost:
			return _animation[starLostAnimation].length;
		case StarAnimationType.Exit:
			return _animation[starExitAnimation].length;
		default:
			return 0.0f;
		}
	}

	public void PlayStarAnimation(StarAnimationType animationType)
	{
		// Activating first lets a star hidden by Hide show and animate again; a state not listed
		// only activates it.
		gameObject.SetActive(true);
		switch (animationType)
		{
		case StarAnimationType.Enter:
			_animation.Play(starEnterAnimation);
			break;
		case StarAnimationType.Awarded:
			_animation.Play(starAwardedAnimation);
			break;
		case StarAnimationType.Lost:
			_animation.Play(starLostAnimation);
			break;
		case StarAnimationType.Exit:
			_animation.Play(starExitAnimation);
			break;
		}
	}

	public bool IsShown()
	{
		return gameObject.activeSelf;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
