/*
 * Decides whether to show a review-request popup and handles clicks on it. RunRequestRoutine must
 * run first: it fetches a current revision and then a review status, shows a loading overlay
 * around each request, and stores the results. ShowPopupIfReviewed opens the popup only when Steam
 * is ready and the requested revision equals the current one. Show and Hide toggle the view and
 * its click handler.
 */
using System;
using System.Collections;
using Mothership;
using Steamworks;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ReviewRequestPresenter
{
    private ScreenNavigator _popupService;
    private IServiceRequestFactory _requestFactory;
    private LoadingScreenController _screenOverlay;
    private bool _isVisible;
    private bool _reviewRequested;
    private uint _currentRevision;
    private ReviewRequestView _view;
    /// <summary>
    /// Starts at -1 so that it cannot equal the unsigned current revision before RunRequestRoutine
    /// has stored real values.
    /// </summary>
    private int _requestedRevision = -1;

    [Inject]
    internal ScreenNavigator PopupService
    {
        get { return _popupService; }
        set { _popupService = value; }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get { return _requestFactory; }
        set { _requestFactory = value; }
    }

    [Inject]
    internal LoadingScreenController ScreenOverlay
    {
        private get { return _screenOverlay; }
        set { _screenOverlay = value; }
    }

    public bool ShowPopupIfReviewed()
    {
        if (!SteamInitializer.GetInstance().IsSteamReady())
        {
            return false;
        }
        // The int and the uint are both widened to long here, so the -1 default stays -1 and never
        // matches. A requested revision of 7 against a current 7 shows the popup; 6 against 7 does
        // not.
        if (_reviewRequested && _requestedRevision == _currentRevision)
        {
            PopupService.ShowScreen(GuiScreens.GenericPopUp);
            return true;
        }
        return false;
    }

    public bool IsVisible()
    {
        return _isVisible;
    }

    public IEnumerator RunRequestRoutine()
    {
        BalanceRequest reviewService = RequestFactory.Create<BalanceRequest>();
        TaskService<TimingData> reviewTask = new TaskService<TimingData>(reviewService);
        // Yielding the nested enumerator suspends this routine until the request finishes, with
        // the two actions showing and hiding the overlay around it; result is read only after
        // that.
        yield return new TaskWaitSequence(reviewTask, new Action(ShowReviewScreen), new Action(HideReviewScreen)).GetEnumerator();

        _currentRevision = reviewTask.result.revision;

        ReviewStatusRequest summaryService = RequestFactory.Create<ReviewStatusRequest>();
        TaskService<ReviewStatusData> summaryTask = new TaskService<ReviewStatusData>(summaryService);
        yield return new TaskWaitSequence(summaryTask, new Action(ShowSummaryScreen), new Action(HideSummaryScreen)).GetEnumerator();

        _reviewRequested = summaryTask.result.ReviewRequested;
        _requestedRevision = (int)summaryTask.result.Revision;
    }

    public void Show()
    {
        _view.Show();
        _view.onClick += new Action<ButtonType>(OnButtonClicked);
        _isVisible = true;
    }

    public void Hide()
    {
        _view.Hide();
        // A new delegate for the same method and target compares equal, so this removes the
        // handler that Show added.
        _view.onClick -= new Action<ButtonType>(OnButtonClicked);
        _isVisible = false;
    }

    internal void SetView(ReviewRequestView view)
    {
        _view = view;
    }

    private void OnButtonClicked(ButtonType button)
    {
        if (button == ButtonType.Confirm)
        {
            // The Steam overlay is used only when Steam is ready and its overlay is enabled;
            // otherwise the same looked-up string goes to Application.OpenURL.
            if (SteamInitializer.GetInstance().IsSteamReady() && SteamUtils.IsOverlayEnabled())
            {
                SteamFriends.ActivateGameOverlayToWebPage(StringLookup.Lookup(1458723699));
            }
            else
            {
                Application.OpenURL(StringLookup.Lookup(1458723699));
            }
        }
        // Runs for every button, so any click, Confirm or not, closes the current screen.
        PopupService.HideCurrentScreen(true);
    }

    private void ShowReviewScreen()
    {
        ScreenOverlay.Show(StringLookup.Lookup(1458723608), false);
    }

    private void HideReviewScreen()
    {
        ScreenOverlay.Hide(StringLookup.Lookup(1458723608));
    }

    private void ShowSummaryScreen()
    {
        ScreenOverlay.Show(StringLookup.Lookup(1458723608), false);
    }

    private void HideSummaryScreen()
    {
        ScreenOverlay.Hide(StringLookup.Lookup(1458723608));
    }
}
