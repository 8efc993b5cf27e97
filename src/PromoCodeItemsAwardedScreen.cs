/*
 * Drives the screen that shows promo code rewards one cube at a time, and registers itself with
 * the presenter once injection is done. Its public methods reveal the screen, show cubes and show
 * the collect button. Each animation method stops whatever is playing, plays its clip, and runs
 * the given callback after the clip's length plus any extra delay. A close-button signal from the
 * signal chain plays the disappear clip and then asks the presenter to close the screen. Start
 * deactivates the object, so it stays hidden until Show.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;
using System;

sealed class PromoCodeItemsAwardedScreen : MonoBehaviour, IInitialize, IChainListener
{
	public GameObject showCollectButton;
	public UILabel cubeCountLabel;
	public UILabel cubeNameLabel;
	public UISprite cubeSprite;
	public CubeInfoPopupHint cubeInfoPopup;
	public GameObject[] cubeRarityBackgrounds;
	public GameObject cubeContainer;
	public Animation animation;
	public AnimationClip screenAppearAnim;
	public AnimationClip screenDisappearAnim;
	public AnimationClip cubeAppearAnim;
	public AnimationClip cubeDisAppearAnim;
	public float cubeStayTime = 3.0f;

	private bool _isActive;

	[Inject] internal PromoCodeAwardPresenter promoCodeItemsAwardedController { private get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		promoCodeItemsAwardedController.SetAwardedScreen(this);
	}

	void Start()
	{
		this.gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// The cube area and the collect button start hidden on every Show. PlayCubeAppearAnimation
		// and ShowCollectButton turn them on later.
		cubeContainer.SetActive(false);
		showCollectButton.SetActive(false);
		_isActive = true;
	}

	public bool Hide()
	{
		gameObject.SetActive(false);
		_isActive = false;
		return true;
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void ShowCollectButton()
	{
		showCollectButton.SetActive(true);
	}

	public void PlayCubeAppearAnimation(CubeTypeData cubeType, Loot.CubeRarity rarity, string spriteName, uint count, Action action)
	{
		cubeContainer.SetActive(true);
		SetSpriteAndLabelsForCubeType(cubeType, rarity, spriteName, count);
		// The callback waits the clip length plus cubeStayTime, so a 0.5 second clip with the
		// default 3 seconds waits 3.5 seconds.
		StopAndPlayAnimation(cubeAppearAnim, action, cubeStayTime);
	}

	public void PlayCubeDisappearAnimation(Action action)
	{
		StopAndPlayAnimation(cubeDisAppearAnim, action);
	}

	public void PlayScreenAppearAnimation(Action action)
	{
		StopAndPlayAnimation(screenAppearAnim, action);
	}

	private void StopAndPlayAnimation(AnimationClip anim, Action action, float extraDelay = 0)
	{
		animation.Stop();
		animation.Play(anim.name);
		// The coroutine runs on this object, so calling Hide during a wait deactivates it and the
		// callback never runs.
		StartCoroutine(WaitForAnimToFinish(anim.length + extraDelay, action));
	}

	private void SetSpriteAndLabelsForCubeType(CubeTypeData cubeType, Loot.CubeRarity rarity, string spriteName, uint count)
	{
		SetCubeHintPopupInfo(cubeType, rarity);

		cubeSprite.spriteName = spriteName;
		// N0 adds group separators and drops decimals, so 1500 becomes "x1,500" in an English
		// culture.
		cubeCountLabel.text = string.Format("x{0:N0}", count);
		cubeNameLabel.text = StringTableBase<StringTable>.Instance.GetString(cubeType.nameStrKey);

		for (int i = 0; i < cubeRarityBackgrounds.Length; i++)
		{
			cubeRarityBackgrounds[i].SetActive(false);
		}

		// The rarity value indexes the backgrounds array directly, so the array order must follow
		// the CubeRarity values.
		cubeRarityBackgrounds[(int)rarity].SetActive(true);
	}

	private System.Collections.IEnumerator WaitForAnimToFinish(float timeToWait, Action action)
	{
		yield return new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(timeToWait);

		// If a clip is still playing, this waits only one more frame and then runs the action
		// anyway.
		if (animation.isPlaying)
			yield return null;

		action();
	}

	public void Listen(object message)
	{
		// Only the close-screen button is handled; any other message is ignored.
		if (message is ButtonType)
		{
			ButtonType signalData = (ButtonType)message;
			switch (signalData)
			{
				case ButtonType.CloseOfflineCodeScreenButton:
					StopAndPlayAnimation(screenDisappearAnim, OnScreenDisappearAnimComplete);
					break;
			}
		}
	}

	private void SetCubeHintPopupInfo(CubeTypeData cubeType, Loot.CubeRarity rarity)
	{
		cubeInfoPopup.SetUpLabelsForCubeType(cubeType, rarity);
	}

	private void OnScreenDisappearAnimComplete()
	{
		promoCodeItemsAwardedController.CloseScreen();
		Utility.Console.Log("PromCodeItemsAwarded - Screen OnAnimationSequenceEnd");
	}
}
