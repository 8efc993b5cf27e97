using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// One community robot shown in full in the robot shop, with the buttons to step to the previous
/// or next robot, copy or forge it, report it, take one's own submission down, close the view, and
/// the developers' feature buttons. Its widgets call the On… methods, which raise the events.
/// </summary>
internal sealed class RobotShopModelView : MonoBehaviour, IInitialize
{
    [Inject] internal RobotShopPresenter presenter { private get; set; }
    [Inject] internal RobotShopController controller { private get; set; }

    public UILabel nameLabel;
    public RobotShopRating rating;

    public event Action OnDevOnlySetFeaturedRequestedEvent = delegate { };
    public event Action OnDevOnlyHideFeaturedRequestedEvent = delegate { };
    public event Action OnDevOnlyRestoreFeaturedRequestedEvent = delegate { };
    public event Action OnRemovePlayerShopSubmissionRequestedEvent = delegate { };
    public event Action<string> OnReportAbuseRequestedEvent = delegate { };
    public event Action OnPreviousRobotRequestedEvent = delegate { };
    public event Action OnNextRobotRequestedEvent = delegate { };
    public event Action OnCopyRobotRequestedEvent = delegate { };
    public event Action OnForgeAndCopyRobotRequestedEvent = delegate { };
    public event Action OnCloseRequestedEvent = delegate { };

    void IInitialize.OnDependenciesInjected()
    {
        presenter.BindModelView(this);
        controller.SubscribeModelView(this);
    }

    /// <summary>
    /// Shows the robot's name and its rating in stars.
    /// </summary>
    public void ShowItem(CommunityItemState item, bool hasOtherItems)
    {
        nameLabel.text = item.GetItem().GetName();
        rating.Set(item.GetItem().GetRating(), false);
        gameObject.SetActive(true);
    }

    public void OnSetFeaturedClicked() { OnDevOnlySetFeaturedRequestedEvent(); }
    public void OnHideFeaturedClicked() { OnDevOnlyHideFeaturedRequestedEvent(); }
    public void OnRestoreFeaturedClicked() { OnDevOnlyRestoreFeaturedRequestedEvent(); }
    public void OnRemoveSubmissionClicked() { OnRemovePlayerShopSubmissionRequestedEvent(); }
    public void OnReportAbuseClicked(string reason) { OnReportAbuseRequestedEvent(reason); }
    public void OnPreviousClicked() { OnPreviousRobotRequestedEvent(); }
    public void OnNextClicked() { OnNextRobotRequestedEvent(); }
    public void OnCopyClicked() { OnCopyRobotRequestedEvent(); }
    public void OnForgeAndCopyClicked() { OnForgeAndCopyRobotRequestedEvent(); }
    public void OnCloseClicked() { OnCloseRequestedEvent(); }
}
