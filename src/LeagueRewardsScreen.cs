/*
 * Runs the league rewards screen: it shows the old league-point total and the latest change, then
 * plays screen, star and league-panel animations, each with a sound. Each Play method starts a
 * clip and a coroutine that waits the clip's length before calling the caller's callback, so steps
 * are chained by starting the next one from that callback. leagueNameLabels and panelsLeagues are
 * parallel arrays indexed by league, and dynamicStars holds one star per entry of
 * panelsStarPositions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 108,114

internal sealed partial class LeagueRewardsScreen : MonoBehaviour, IInitialize
{
    /// <summary>
    /// Parallel to panelsLeagues: both are read with the same index in SetLeagueVisibleState and
    /// HideEverything, so this array must be at least as long as panelsLeagues.
    /// </summary>
    public GameObject[] leagueNameLabels;
    public GameObject[] panelsLeagues;
    /// <summary>
    /// CreateStars builds one star under each entry here, so position i matches dynamicStars[i].
    /// </summary>
    public GameObject[] panelsStarPositions;
    public Color eloNumberDeltaUpTextcolour;
    public Color eloNumberDeltaDownTextColour;
    public Color eloNumberNoChangeTextColour;
    private Animation _animation;
    public UILabel leaguePointsDeltaFromPreviousGameLabel;
    public UILabel leaguePointsCurrentValueLabel;
    private bool _isActive;
    private bool _animationPlaying;
    public string enterAnimationName = StringLookup.Lookup(1458759862);
    public string exitAnimationName = StringLookup.Lookup(1458759862);
    public string previousLeagueAppearAnim = StringLookup.Lookup(1458759862);
    public string previousLeagueDisappearGoodAnim = StringLookup.Lookup(1458759862);
    public string previousLeagueDisappearBadAnim = StringLookup.Lookup(1458759862);
    public string nextLeagueAppearGoodAnim = StringLookup.Lookup(1458759862);
    public string nextLeagueAppearBadAnim = StringLookup.Lookup(1458759862);
    public string nextLeagueDisappearAnim = StringLookup.Lookup(1458759862);
    /// <summary>
    /// Filled only by CreateStars from Start, so any index into it before Start has run is out of
    /// range.
    /// </summary>
    private List<LeagueRewardStar> dynamicStars = new List<LeagueRewardStar>();

    [Inject]
    internal LeagueRewardsComponent rewardController { private get; set; }

    [Inject]
    internal IGameObjectFactory gameObjectFactory { get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        // Hands this screen to the injected rewards component once injection is complete.
        rewardController.SetRewardsScreen(this);
    }

    private void Start()
    {
        _animation = GetComponent<Animation>();
        // Stars are built before the object is deactivated, and gameObjectFactory must already be
        // injected at this point.
        CreateStars();
        // The screen starts hidden, and PlayEntryAnimation activates it again.
        gameObject.SetActive(false);
        leaguePointsDeltaFromPreviousGameLabel.text = string.Empty;
        leaguePointsCurrentValueLabel.text = string.Empty;
    }

    private void OnDisable()
    {
        // Deactivating the screen, for example through Hide, cancels any pending waits, so their
        // callbacks never run.
        StopAllCoroutines();
    }

    public bool IsActive()
    {
        return _isActive;
    }

    public void SetLeaguePointValues(int oldValue, int delta)
    {
        // Shows the value from before this game's change; the change itself goes in the separate
        // delta label.
        leaguePointsCurrentValueLabel.text = TransformUtility.FormatLeaguePoints(oldValue);
        // Example: a delta of 12 becomes the looked-up prefix followed by 12, -4 stays -4 from
        // ToString, and 0 stays 0; the result is then wrapped between two looked-up strings.
        string str = delta.ToString();
        if (delta > 0)
        {
            str = StringLookup.Lookup(1458744023) + delta;
        }
        leaguePointsDeltaFromPreviousGameLabel.text = StringLookup.Lookup(1458759838) + str + StringLookup.Lookup(1458759817);
        // The colour follows the sign: 12 uses the up colour, -4 the down colour and 0 the
        // no-change colour.
        if (delta > 0)
        {
            leaguePointsDeltaFromPreviousGameLabel.color = eloNumberDeltaUpTextcolour;
        }
        else if (delta < 0)
        {
            leaguePointsDeltaFromPreviousGameLabel.color = eloNumberDeltaDownTextColour;
        }
        else
        {
            leaguePointsDeltaFromPreviousGameLabel.color = eloNumberNoChangeTextColour;
        }
    }

    private void CreateStars()
    {
        for (int index = 0; index < panelsStarPositions.Length; ++index)
        {
            // Each star is a fresh object from the factory, initialised so that its Animation is
            // cached before any play call.
            GameObject gameObject = gameObjectFactory.Build(StringLookup.Lookup(1458759808));
            LeagueRewardStar component = gameObject.GetComponent<LeagueRewardStar>();
            component.Initialise();
            gameObject.transform.parent = panelsStarPositions[index].transform;
            gameObject.SetActive(true);
            dynamicStars.Add(component);
        }
    }

    public void PlayEntryAnimation(ScreenAnimationType animationType, Action onAnimationFinishAction)
    {
        // Activates the screen first so that the Animation and the coroutine below can run on this
        // object.
        gameObject.SetActive(true);
        // A type other than Normal, Good or Bad plays no sound but still animates.
        switch (animationType)
        {
        case ScreenAnimationType.Normal:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759915), EventAction.PlaySound);
            break;
        case ScreenAnimationType.Good:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759893), EventAction.PlaySound);
            break;
        case ScreenAnimationType.Bad:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759729), EventAction.PlaySound);
            break;
        }
        _animationPlaying = true;
        _animation.Play(enterAnimationName);
        // The callback fires once the enter clip's length has passed, not when Animation reports
        // that the clip has stopped.
        StartCoroutine(WaitForAnyAnimToFinish(_animation[enterAnimationName].length, onAnimationFinishAction));
        _isActive = true;
    }

    /// <summary>
    /// index selects both the star and its position panel, and the callback runs after that star's
    /// clip length for the given state.
    /// </summary>
    public void PlayStarAnimation(int index, Action onAnimationFinishAction, LeagueRewardStar.StarAnimationType starAnimationState)
    {
        _animationPlaying = true;
        if (starAnimationState == LeagueRewardStar.StarAnimationType.Awarded)
        {
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759709), EventAction.PlaySound);
        }
        else if (starAnimationState == LeagueRewardStar.StarAnimationType.Lost)
        {
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759685), EventAction.PlaySound);
        }
        else
        {
            // Enter, Exit and any other state share this one sound.
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759787), EventAction.PlaySound);
        }
        dynamicStars[index].PlayStarAnimation(starAnimationState);
        StartCoroutine(WaitForAnyAnimToFinish(dynamicStars[index].GetStarAnimationWaitTime(starAnimationState), onAnimationFinishAction));
    }

    public void PlayExitAnimation(ScreenAnimationType animationType, Action onAnimationFinishAction)
    {
        // Stops whatever clip the screen is playing before the exit clip starts; _isActive stays
        // true until Hide is called.
        _animation.Stop();
        switch (animationType)
        {
        case ScreenAnimationType.Normal:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458759763), EventAction.PlaySound);
            break;
        case ScreenAnimationType.Good:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458760636), EventAction.PlaySound);
            break;
        case ScreenAnimationType.Bad:
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458760603), EventAction.PlaySound);
            break;
        }
        _animationPlaying = true;
        _animation.Play(exitAnimationName);
        StartCoroutine(WaitForAnyAnimToFinish(_animation[exitAnimationName].length, onAnimationFinishAction));
    }

    /// <summary>
    /// Waits the given number of seconds, clears the playing flag and then calls action, which must
    /// not be null or the call throws.
    /// </summary>
    private IEnumerator WaitForAnyAnimToFinish(float time, Action action)
    {
        yield return new WaitForSecondsEnumerator(time);
        _animationPlaying = false;
        action();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        _isActive = false;
    }

    public void HideEverything()
    {
        // Uses the length of panelsLeagues for both league arrays and the length of
        // panelsStarPositions for dynamicStars, which CreateStars made the same size.
        for (int index = 0; index < panelsLeagues.Length; ++index)
        {
            panelsLeagues[index].SetActive(false);
            leagueNameLabels[index].SetActive(false);
        }
        for (int index = 0; index < panelsStarPositions.Length; ++index)
        {
            dynamicStars[index].Hide();
        }
    }

    /// <summary>
    /// Shows the league at index before the appear clip plays, so the panel is visible while it
    /// animates.
    /// </summary>
    public void PlayAnimationPreviousLeagueIn(int index, Action onAnimationFinishedAction)
    {
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458760582), EventAction.PlaySound);
        SetLeagueVisibleState(index, true);
        _animationPlaying = true;
        _animation.Play(previousLeagueAppearAnim);
        StartCoroutine(WaitForAnyAnimToFinish(_animation[previousLeagueAppearAnim].length, onAnimationFinishedAction));
    }

    /// <summary>
    /// The Good and Bad versions differ only in their sound and clip.
    /// </summary>
    public void PlayAnimationNextLeagueInGood(int index, Action onAnimationFinishedAction)
    {
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458760682), EventAction.PlaySound);
        SetLeagueVisibleState(index, true);
        _animationPlaying = true;
        _animation.Play(nextLeagueAppearGoodAnim);
        StartCoroutine(WaitForAnyAnimToFinish(_animation[nextLeagueAppearGoodAnim].length, onAnimationFinishedAction));
    }

    public void PlayAnimationNextLeagueInBad(int index, Action onAnimationFinishedAction)
    {
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458760658), EventAction.PlaySound);
        SetLeagueVisibleState(index, true);
        _animationPlaying = true;
        _animation.Play(nextLeagueAppearBadAnim);
        StartCoroutine(WaitForAnyAnimToFinish(_animation[nextLeagueAppearBadAnim].length, onAnimationFinishedAction));
    }

    public void PlayAnimationPreviousLeagueOutGood(int index, Action onAnimationFinishedAction)
    {
        // The Good and Bad exits post the same sound and differ only in their clip.
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458760506), EventAction.PlaySound);
        SetLeagueVisibilityAndPlay(index, previousLeagueDisappearGoodAnim, onAnimationFinishedAction);
    }

    public void PlayAnimationPreviousLeagueOutBad(int index, Action onAnimationFinishedAction)
    {
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458760506), EventAction.PlaySound);
        SetLeagueVisibilityAndPlay(index, previousLeagueDisappearBadAnim, onAnimationFinishedAction);
    }

    /// <summary>
    /// Forces the league visible so its exit clip can be seen; it is hidden again only after the
    /// clip's length has passed.
    /// </summary>
    private void SetLeagueVisibilityAndPlay(int index, string anim, Action animationFinsihedAction)
    {
        SetLeagueVisibleState(index, true);
        _animationPlaying = true;
        _animation.Play(anim);
        StartCoroutine(WaitForLeagueOutAnimToFinish(_animation[anim].length, index, animationFinsihedAction));
    }

    private IEnumerator WaitForLeagueOutAnimToFinish(float time, int leagueIndex, Action action)
    {
        yield return new WaitForSecondsEnumerator(time);
        _animationPlaying = false;
        // Hides the league before calling back, so the callback already finds it gone.
        SetLeagueVisibleState(leagueIndex, false);
        action();
    }

    /// <summary>
    /// index must be valid for both panelsLeagues and leagueNameLabels.
    /// </summary>
    private void SetLeagueVisibleState(int index, bool isVisible)
    {
        panelsLeagues[index].SetActive(isVisible);
        leagueNameLabels[index].SetActive(isVisible);
    }
}
