using System;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The list of community robots in the robot shop and its earnings box; nothing is drawn. Its
/// widgets call the On… methods, which raise the events that RobotShopPresenter listens to.
/// </summary>
internal sealed class RobotShopCommunityListView : MonoBehaviour, IInitialize
{
    [Inject] internal RobotShopPresenter presenter { private get; set; }

    public UIButton earningButton;
    public UILabel earningsLabel;

    public event Action<int> OnRobotPreviewEvent = delegate { };
    public event Action<ItemFilterSettings> OnSearchParametersUpdatedEvent = delegate { };
    public event Action<ItemFilterSettings> OnTextSearchStringUpdatedEvent = delegate { };
    public event Action ShowMoreEvent = delegate { };
    public event Action OnClaimCommunityShopEarningsEvent = delegate { };

    void IInitialize.OnDependenciesInjected()
    {
        presenter.BindCommunityView(this);
    }

    public void InitialiseFilterString(FilterType filter, FasterList<string> strings)
    {
    }

    public void UpdateFilterStrings(FilterType filter, FasterList<string> strings)
    {
    }

    public void RefreshFilterStrings()
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void DisplayItems(FasterList<CommunityItemState> items, bool canShowMore)
    {
    }

    /// <summary>
    /// The claim button is enabled only when there is something to claim.
    /// </summary>
    public void LoadEarnings(IntBounds earnings)
    {
        earningButton.isEnabled = earnings.MinValue > 0 || earnings.MaxValue > 0;
        if (earningsLabel != null)
        {
            earningsLabel.text = earnings.MinValue.ToString();
        }
    }

    public void ShowCollectedEarningsPopup(int collected, int total)
    {
        Utility.Console.Log(collected + " / " + total);
    }

    public void OnRobotClicked(int index) { OnRobotPreviewEvent(index); }
    public void OnSearchParametersChanged(ItemFilterSettings settings) { OnSearchParametersUpdatedEvent(settings); }
    public void OnSearchTextChanged(ItemFilterSettings settings) { OnTextSearchStringUpdatedEvent(settings); }
    public void OnShowMoreClicked() { ShowMoreEvent(); }
    public void OnClaimEarningsClicked() { OnClaimCommunityShopEarningsEvent(); }
}
