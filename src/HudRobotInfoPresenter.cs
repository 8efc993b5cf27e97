/*
 * Shows or hides the HUD robot info view according to the current screen and whether the player is
 * in a session. Two triggers feed `UpdateVisibility`. A screen change runs a coroutine that asks
 * the server for the custom game session. A join-session event decides directly from its payload.
 * Subscriptions are added after injection and removed when the framework is destroyed.
 * `SetInfoView` must run before either trigger fires, because `UpdateVisibility` uses the view
 * unconditionally.
 */
using System.Collections;
using Mothership.GUI;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class HudRobotInfoPresenter : IInitialize, IWaitForFrameworkDestruction
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IServiceRequestFactory serviceRequestFactory;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ScreenNavigator guiState;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PlayerEventObserver robotObserver;
    private HUDRobotInfoView infoView;
    private HUDRobotInfoView.EDeathFlag garageFlag;
    /// <summary>
    /// Starts at the out-of-session value, matching what `UpdateVisibility(false)` would set.
    /// </summary>
    private HUDRobotInfoView.EDeathFlag buildModeFlag = HUDRobotInfoView.EDeathFlag.BuildMode;

    public HudRobotInfoPresenter()
    {
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get { return this.serviceRequestFactory; } set { this.serviceRequestFactory = value; } }
    [Inject]
    internal ScreenNavigator GuiState { private get { return this.guiState; } set { this.guiState = value; } }
    [Inject]
    internal PlayerEventObserver RobotObserver { private get { return this.robotObserver; } set { this.robotObserver = value; } }

    void IInitialize.OnDependenciesInjected()
    {
        this.GuiState.AddScreenChanged(this.RefreshInfo);
        this.RobotObserver.AddAction(this.OnSessionJoined);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.GuiState.RemoveScreenChanged(this.RefreshInfo);
        this.RobotObserver.RemoveAction(this.OnSessionJoined);
    }

    internal void SetInfoView(HUDRobotInfoView view)
    {
        this.infoView = view;
    }

    private void RefreshInfo()
    {
        // The session state is unknown at the moment the screen changes, so it is fetched
        // asynchronously before the view is updated.
        TaskRunner.Instance.Run(this.RefreshRoutine);
    }

    private void OnSessionJoined(ref JoinSessionEvent joinEvent)
    {
        // A join event with a null `goj` counts as not being in a session.
        this.UpdateVisibility(joinEvent.goj != null);
    }

    private IEnumerator RefreshRoutine()
    {
        CustomGameSessionRequest request = this.ServiceRequestFactory.Create<CustomGameSessionRequest>();
        TaskService<GameSessionSnapshot> task = new TaskService<GameSessionSnapshot>(request);
        yield return task;
        // A failed request, or one with no session, is treated as out of session. The `&&` keeps
        // `task.result` from being read when the request did not succeed.
        this.UpdateVisibility(task.succeeded && task.result.session != null);
    }

    /// <summary>
    /// Both flags are chosen first, and then the current screen decides which one the view shows.
    /// </summary>
    private void UpdateVisibility(bool inSession)
    {
        if (inSession)
        {
            this.garageFlag = HUDRobotInfoView.EDeathFlag.GarageInSession;
            this.buildModeFlag = HUDRobotInfoView.EDeathFlag.BuildModeInSession;
        }
        else
        {
            this.garageFlag = HUDRobotInfoView.EDeathFlag.Garage;
            this.buildModeFlag = HUDRobotInfoView.EDeathFlag.BuildMode;
        }

        switch (this.GuiState.GetCurrentScreen())
        {
        case global::GuiScreens.Garage:
            this.infoView.Show(this.garageFlag);
            break;
        case global::GuiScreens.BuildMode:
            this.infoView.Show(this.buildModeFlag);
            break;
        // Every screen other than the garage and build mode hides the view.
        default:
            this.infoView.Hide();
            break;
        }
    }
}
