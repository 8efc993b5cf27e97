/*
 * Tracks the player's premium status and three bonus values loaded from the server, and notifies
 * listeners when the remaining time changes or premium ends. RunStartupSequence loads the bonus
 * counts and then refreshes the status, each through a request shown with a loading popup. The end
 * time is a UTC instant; Tick compares it with the clock and clears premium once it passes. A
 * successful refresh or a purchase response sets premium and the end time, and fires the
 * time-changed listeners.
 */
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using System;
using System.Collections;
using UnityEngine;

internal sealed class PremiumTimer : ITickable
{
    private bool isRequestPending;
    private bool discountsLoaded;
    private bool isPremium;
    private bool hasPremiumForLife;
    private GameObject premiumInfoArrow;
    private DateTime premiumEndTime;
    private int premiumDiscount;
    private int exactPremiumDiscount;
    private int premiumExpRewardsMultiplierPercent;
    /// <summary>
    /// Both delegates start with an empty handler, so invoking them needs no null check.
    /// </summary>
    private Action<TimeSpan> onPremiumTimeLeftChanged = delegate { };
    private Action lostPremiumListener = delegate { };

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    { private get; set; }

    [Inject]
    internal IGameObjectFactory GameObjectFactory
    { private get; set; }

    [Inject]
    internal LoadingScreenController PopupManager
    { private get; set; }

    public int GetBonusAmount()
    {
        return premiumDiscount;
    }

    private void SetBonusAmount(int value)
    {
        premiumDiscount = value;
    }

    public int GetBonusMultiplier()
    {
        return exactPremiumDiscount;
    }

    private void SetBonusMultiplier(int value)
    {
        exactPremiumDiscount = value;
    }

    public int GetBonusDuration()
    {
        return premiumExpRewardsMultiplierPercent;
    }

    private void SetBonusDuration(int value)
    {
        premiumExpRewardsMultiplierPercent = value;
    }

    public void AddTimeChangedListener(Action<TimeSpan> listener)
    {
        onPremiumTimeLeftChanged = (Action<TimeSpan>)Delegate.Combine(onPremiumTimeLeftChanged, listener);
    }

    public void RemoveTimeChangedListener(Action<TimeSpan> listener)
    {
        onPremiumTimeLeftChanged = (Action<TimeSpan>)Delegate.Remove(onPremiumTimeLeftChanged, listener);
    }

    public void AddExpiredListener(Action listener)
    {
        lostPremiumListener = (Action)Delegate.Combine(lostPremiumListener, listener);
    }

    public void RemoveExpiredListener(Action listener)
    {
        lostPremiumListener = (Action)Delegate.Remove(lostPremiumListener, listener);
    }

    public TimeSpan GetRemainingTime()
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, 0);
        // An end time that is past or equal to now yields zero, never a negative span.
        if (premiumEndTime > DateTime.UtcNow)
        {
            timeSpan = premiumEndTime - DateTime.UtcNow;
        }

        return timeSpan;
    }

    public bool IsReady()
    {
        // Ready means the bonus counts have loaded and no request is pending.
        return !isRequestPending && discountsLoaded;
    }

    public bool IsPremium()
    {
        return isPremium;
    }

    public bool HasLifetime()
    {
        return hasPremiumForLife;
    }

    public void Tick(float deltaSec)
    {
        // Clearing isPremium before notifying makes the expiry listeners fire once per lapse.
        if (isPremium && DateTime.UtcNow > premiumEndTime)
        {
            isPremium = false;
            lostPremiumListener();
        }
    }

    public IEnumerator RunStartupSequence()
    {
        yield return LoadPremium();
        yield return RefreshPremiumStatus(false);
    }

    public IEnumerator RefreshPremiumStatus(bool forceRefresh)
    {
        RefreshRequest refreshRequest = ServiceRequestFactory.Create<RefreshRequest>();
        if (forceRefresh)
        {
            // When forceRefresh is true, an extra call is made on the request before it runs.
            refreshRequest.__n8030955b610e81817b017aa5();
        }

        TaskService<CooldownState> refreshTask = new TaskService<CooldownState>(refreshRequest);
        // On cancel, the popup is hidden, the premium view is removed and the pending flag is
        // cleared.
        Action onCancel = () =>
        {
            PopupManager.Hide(StringLookup.Lookup(1458732418));
            HidePremiumView();
            isRequestPending = false;
        };
        yield return new TaskWaitSequence(refreshTask, () => PopupManager.Show(StringLookup.Lookup(1458732418), false), onCancel).GetEnumerator();

        if (refreshTask.succeeded)
        {
            CooldownState result = refreshTask.result;
            // Premium applies if lifetime is enabled or a nonzero duration remains. For example, a
            // 2-hour duration puts the end time 2 hours from now. Otherwise the earlier state is
            // left as it is.
            if (result.GetEnabled() || result.GetDuration() != TimeSpan.Zero)
            {
                isPremium = true;
                hasPremiumForLife = result.GetEnabled();
                premiumEndTime = DateTime.UtcNow + result.GetDuration();
                onPremiumTimeLeftChanged(result.GetDuration());
            }
        }
    }

    private IEnumerator LoadPremium()
    {
        // Cleared first, so IsReady reports false until this load succeeds. A failed load leaves
        // it false.
        discountsLoaded = false;
        LoadPremiumRequest loadRequest = ServiceRequestFactory.Create<LoadPremiumRequest>();
        TaskService<TallyCounts> loadTask = new TaskService<TallyCounts>(loadRequest);
        Action onCancel = () =>
        {
            PopupManager.Hide(StringLookup.Lookup(1458732444));
            HidePremiumView();
            isRequestPending = false;
        };
        yield return new TaskWaitSequence(loadTask, () => PopupManager.Show(StringLookup.Lookup(1458732444), false), onCancel).GetEnumerator();

        if (loadTask.succeeded)
        {
            ApplyBonusCounts(loadTask.result);
        }
    }

    private void ApplyBonusCounts(TallyCounts counts)
    {
        // The three counts map in order to the amount, multiplier and duration getters.
        SetBonusAmount(counts.firstCount);
        SetBonusMultiplier(counts.secondCount);
        SetBonusDuration(counts.thirdCount);
        discountsLoaded = true;
    }

    public void OnPremiumPurchased(PremiumPurchaseResponse response)
    {
        isRequestPending = false;
        HidePremiumView();
        isPremium = true;
        hasPremiumForLife = response.hasPremiumForLife;
        // The new end time is now plus the purchased time left, replacing any earlier end time.
        premiumEndTime = DateTime.UtcNow + response.timeLeft;
        onPremiumTimeLeftChanged(response.timeLeft);
    }

    public void ShowPremiumView()
    {
        // Each call builds a new object, and only the latest is kept for HidePremiumView.
        premiumInfoArrow = GameObjectFactory.Build(StringLookup.Lookup(1458751991));
        premiumInfoArrow.SetActive(true);
    }

    public void HidePremiumView()
    {
        if (premiumInfoArrow != null)
        {
            // The reference is not cleared, but Unity's null comparison treats a destroyed object
            // as null.
            UnityEngine.Object.Destroy(premiumInfoArrow);
        }
    }
}
