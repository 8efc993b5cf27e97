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
    public GameObject itemTemplate;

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

    /// <summary>
    /// One row a robot beside the hidden template, named Robot0, Robot1…, with the robot's name and
    /// its maker; a click on a row shows that robot.
    /// </summary>
    public void DisplayItems(FasterList<CommunityItemState> items, bool canShowMore)
    {
        foreach (Transform row in itemTemplate.transform.parent)
        {
            if (row.gameObject != itemTemplate)
            {
                Destroy(row.gameObject);
            }
        }
        for (int i = 0; i < items.Count; i++)
        {
            int index = i;
            GameObject row = Instantiate(itemTemplate, itemTemplate.transform.parent);
            row.name = "Robot" + i;
            row.GetComponent<UILabel>().text = items[i].GetItem().GetName() + " / " + items[i].GetItem().GetRegion();
            row.SetActive(true);
            items[i].SetItemView(row.GetComponent<RobotShopCommunityItemView>());
            UIEventListener.Get(row).onClick = delegate { OnRobotClicked(index); };
        }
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
