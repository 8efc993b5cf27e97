using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The list of community robots in the robot shop: the filter choices, the robots shown, whether
/// more can be loaded, and the earnings box. Its widgets call the On… methods, which raise the
/// events that RobotShopPresenter listens to.
/// </summary>
internal sealed class RobotShopCommunityListView : MonoBehaviour
{
    public UIButton earningButton;
    public UILabel earningsLabel;

    public event Action<int> OnRobotPreviewEvent = delegate { };
    public event Action<ItemFilterSettings> OnSearchParametersUpdatedEvent = delegate { };
    public event Action<ItemFilterSettings> OnTextSearchStringUpdatedEvent = delegate { };
    public event Action ShowMoreEvent = delegate { };
    public event Action OnClaimCommunityShopEarningsEvent = delegate { };

    readonly Dictionary<FilterType, FasterList<string>> _filterStrings = new Dictionary<FilterType, FasterList<string>>();
    FasterList<CommunityItemState> _items = new FasterList<CommunityItemState>();
    bool _canShowMore;
    IntBounds _earnings = new IntBounds();

    public FasterList<CommunityItemState> items { get { return _items; } }
    public bool canShowMore { get { return _canShowMore; } }
    public IntBounds earnings { get { return _earnings; } }

    public FasterList<string> GetFilterStrings(FilterType filter)
    {
        FasterList<string> strings;
        _filterStrings.TryGetValue(filter, out strings);
        return strings;
    }

    public void InitialiseFilterString(FilterType filter, FasterList<string> strings)
    {
        _filterStrings[filter] = strings;
    }

    public void UpdateFilterStrings(FilterType filter, FasterList<string> strings)
    {
        _filterStrings[filter] = strings;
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
        _items = items;
        _canShowMore = canShowMore;
    }

    /// <summary>
    /// The claim button is enabled only when there is something to claim.
    /// </summary>
    public void LoadEarnings(IntBounds earnings)
    {
        _earnings = earnings;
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
