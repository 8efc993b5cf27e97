/*
 * Drives the mothership build tutorial from PlayMaker. It registers data requests that report
 * editor state back to PlayMaker: the selected cube and category, the open screen, build mode, and
 * whether expected placements are filled. It also registers commands that change tool modes, cube
 * selection and highlighting, expected placements, camera pose and loading screens, or launch test
 * mode. Each request handler assigns its result before calling Execute. The save request is the
 * exception: it answers only from a loading-task callback. The tutorial screen object is set
 * through SetTutorialScreen, cleared on framework destruction, and used by the show, hide and sync
 * members.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Mothership.GUI.Inventory;
using PlayMaker;
using PlayMaker.Tutorial;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class MothershipTutorialController : GuiScreenComponentBase, IHudState, IWaitForFrameworkDestruction,
                                      IInitialize, IComponent
{
    [Inject] public LoadingFlowController        TutorialService      { private get; set; }
    [Inject] public IHudController               ToolModeService      { private get; set; }
    [Inject] internal WorldSwitchController      WorldSwitchService   { private get; set; }
    [Inject] internal GhostCubeService           GhostCubeProvider    { private get; set; }
    [Inject] internal TutorialPlacementValidator CubeLocationService  { private get; set; }
    [Inject] internal CubeColorUpdaterRegistry   CubeSelectionService { private get; set; }
    [Inject] internal CubeCategoryFilter         CubeCategoryService  { private get; set; }
    [Inject] internal CubeSelector               CubeSelectorTool     { private get; set; }
    [Inject] internal CubeTypeRegistry           CubeHighlighter      { private get; set; }
    [Inject] internal MirrorModeController       ScreenManager        { private get; set; }
    [Inject] internal CenterOfMassToggle         TutorialNavigator    { private get; set; }
    [Inject] internal Svelto.Command.ICommandFactory CommandBuilder { private get; set; }

    /// <summary>
    /// Null until SetTutorialScreen stores a MothershipTutorialScreen, and null again after
    /// framework destruction. HasTutorialScreen reports exactly this.
    /// </summary>
    MothershipTutorialScreen          TutorialBaySceneStuff;
    BuildModeShortcutHintsObserveable _buildModeShortcutHintsObserveable;
    /// <summary>
    /// Captured when the controller is constructed. HandleLaunchIntoTestModeCmd measures elapsed
    /// time from here, so the value lasts only as long as this instance.
    /// </summary>
    DateTime                          firstTimePlayed = DateTime.UtcNow;

    public MothershipTutorialController(GuiScreenContext context,
                                        BuildModeShortcutHintsObserveable buildModeShortcutHintsObserveable)
        : base(context)
    {
        _buildModeShortcutHintsObserveable = buildModeShortcutHintsObserveable;
    }

    /// <summary>
    /// The screen answers that follow are constants: this tutorial screen id, the top bar off
    /// screen, no keyboard shortcuts, no screen layer, and only the third HUD visible.
    /// </summary>
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.MothershipTutorialScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }


    public bool IsFirstHudVisible()
    {
        return false;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool useInstantPositionReset)
    {
    }

    public bool IsThirdHudVisible()
    {
        return true;
    }

    public bool HasTutorialScreen()
    {
        return TutorialBaySceneStuff != null;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.None;
    }

    /// <summary>
    /// Registers a callback that keeps the most recent ghost cube from the provider, replacing any
    /// earlier one.
    /// </summary>
    public void OnDependenciesInjected()
    {
        GhostCubeProvider.RegisterToGhostCube((a) =>
        {
            _ghostCube = a;
        });
    }

    /// <summary>
    /// Latest ghost cube from the provider callback. It stays null until the first callback runs.
    /// </summary>
    GhostCube _ghostCube;
    /// <summary>
    /// Writes the ghost cube's final grid position and rotation into the ref arguments, or zeros
    /// both when no ghost cube has arrived. For example, before any callback, cubePosition becomes
    /// (0, 0, 0) and direction becomes 0.
    /// </summary>
    public void GetGhostCubePlacement(ref Vector3 cubePosition, ref int direction)
    {
        if (_ghostCube != null)
        {
            cubePosition.Set(_ghostCube.finalGridPos.x, _ghostCube.finalGridPos.y,
                            _ghostCube.finalGridPos.z);
            direction = _ghostCube.rotation;
        }
        else
        {
            cubePosition.Set(0, 0, 0);
            direction = 0;
        }
    }

    /// <summary>
    /// Maps each PlayMaker request type to its handler. Every handler answers at once except the
    /// save request.
    /// </summary>
    protected override void RegisterPlayMakerRequests(
        Action<Type, Action<IPlayMakerDataRequest>> register)
    {
        register(
                 typeof(CheckHasFilledAllCubeLocationsRequest), HandleTutorialCheckIfFilledRequest);
        register(typeof(CheckActiveScreensRequest), HandleCheckActiveScreensRequest);
        register(
                 typeof(CheckCurrentSelectedCategoryRequest), HandleCheckCurrentSelectedCategoryRequest);
        register(
                 typeof(GetCurrentCubeSelectedPlaymakerRequest),
                 HandleGetCurrentCubeSelectedPlaymakerRequest);
        register(
                 typeof(SaveTutorialBayPlaymakerRequest), HandleSaveTutorialBayPlaymakerRequest);
        register(
                 typeof(CheckInBuildModeRequest), HandleCheckInBuildModeRequest);
    }

    /// <summary>
    /// Binds PlayMaker command parameter types to handlers. Several handlers are inline lambdas
    /// that read their inputs by type through GetInputParameters.
    /// </summary>
    protected override void RegisterCommandsFromPlaymaker(Action<Action<CommandParametersBase>, Type> cmdsFromPlaymaker)
    {
        cmdsFromPlaymaker(HandleLaunchIntoTestModeCmd, typeof(LaunchIntoTestModeNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756879), false);
            CommandBuilder.Build<ApplyActionCommand>().Inject(options).Execute();
        }, typeof(SwitchIntoBuildModeNodeInputParameters));
        cmdsFromPlaymaker(HandleChangeToolModeNode, typeof(ChangeToolModeNodeInputParameters));
        cmdsFromPlaymaker(HandleSwitchingLockToolMode, typeof(SwitchingLockToolModeInputParameters));
        cmdsFromPlaymaker(HandleBlockAToolMode, typeof(BlockAToolModeInputParameters));
        cmdsFromPlaymaker(HandleAdjustCameraPositionCmd, typeof(AdjustCameraPositionNodeInputParameters));
        cmdsFromPlaymaker(HandleToggleShortcutHintsVisibility,
                          typeof(ToggleShortcutHintsVisibilityCommandParameters));
        cmdsFromPlaymaker(_ =>
        {
            List<ValidCubeLocationOrientations> validOrientation =
                _.GetInputParameters<List<ValidCubeLocationOrientations>>();
            List<Vector3> validLocation = _.GetInputParameters<List<Vector3>>();
            string hexIDString = _.GetInputParameters<string>();
            bool anyOrientationAndLocationAllowed = _.GetInputParameters<bool>();
            // Earlier expected placements are cleared only when this flag is true. Otherwise the
            // list below is added without clearing.
            if (anyOrientationAndLocationAllowed)
                CubeLocationService.ClearPlacements();
            // The cube id arrives as hexadecimal text; for example, "0000001a" parses to 26. Text
            // that is not valid hex makes Convert.ToUInt32 throw before any placement is added.
            uint hexIDUint               = Convert.ToUInt32(hexIDString, 16);
            CubeTypeID cubeID            = new CubeTypeID(hexIDUint);
            float      validOrientationF = 0;
            // Orientations are read with the same index as locations. The orientation list must
            // therefore be at least as long as the location list, or indexing throws
            // ArgumentOutOfRangeException.
            for (int x = 0; x < validLocation.Count; x++)
            {
                // Reset for each location so that an Any entry, which sets no angle, gets 0
                // degrees instead of the previous entry's angle.
                validOrientationF = 0;
                bool       anyOrientation        = false;
                Quaternion validOrientationQuat = new Quaternion();
                switch (validOrientation[x])
                {
                    case ValidCubeLocationOrientations.Orientation_0:
                        validOrientationF = 0;
                        break;
                    case ValidCubeLocationOrientations.Orientation_90:
                        validOrientationF = 90f;
                        break;
                    case ValidCubeLocationOrientations.Orientation_180:
                        validOrientationF = 180f;
                        break;
                    case ValidCubeLocationOrientations.Orientation_270:
                        validOrientationF = 270f;
                        break;
                    case ValidCubeLocationOrientations.Any:
                        anyOrientation = true;
                        break;
                }

                // Every entry becomes a rotation about the up axis, and an Any entry is sent as
                // the 0 degree rotation with anyOrientation set. For example, Orientation_270
                // gives a 270 degree yaw with anyOrientation false.
                validOrientationQuat = Quaternion.AngleAxis(validOrientationF, Vector3.up);
                CubeLocationService.AddExpectedPlacement(validLocation[x], validOrientationQuat, cubeID,
                                                                   anyOrientation);
            }
        }, typeof(SetupValidCubeLocationsListInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            string       hexId        = _.GetInputParameters<string>();
            uint         specificCube = Convert.ToUInt32(hexId, 16);
            CubeTypeID   id           = new CubeTypeID(specificCube);
            CubeSelectionService.SetCubeType(id);
        }, typeof(SelectSpecificTypeOfCubeNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            // The array position is cast to the category value, so toggles[0] controls category 0,
            // toggles[1] controls category 1, and so on. False is passed as the third argument for
            // every category. For example, [true, false] enables category 0 and disables category
            // 1.
            bool[] toggles = _.GetInputParameters<bool[]>();
            for (int x = 0; x < toggles.Length; x++)
                CubeCategoryService.SetCategoryEnabled((CubeCategory)x, toggles[x], false);
        }, typeof(ToggleCubeCategoryAvailabilitiesNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            CubeTypeID id     = _.GetInputParameters<CubeTypeID>();
            bool       enable = _.GetInputParameters<bool>();
            CubeHighlighter.SetCubeTypeActive(id, enable);
        }, typeof(ToggleCubeHighlightingNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            CubeCategory category   = _.GetInputParameters<CubeCategory>();
            bool         dimOthers = _.GetInputParameters<bool>();
            CubeCategoryService.SetCategoryEnabled(category, true, dimOthers);
        }, typeof(ToggleCategoryHighlightNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            // Rebuilding activates the layout adjuster and runs ApplyFlagsCommand with enabled set
            // to false. The hide command below reverses both steps.
            CubeLayoutAdjusterHost.GetInstance().GetAdjusterTransform().gameObject.SetActive(true);
            CommandBuilder.Build<ApplyFlagsCommand>().WithEnabled(false).Execute();
            TutorialRobotRebuilder.RebuildRobot();
        }, typeof(RebuildTutorialRobotNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            CubeLayoutAdjusterHost.GetInstance().GetAdjusterTransform().gameObject.SetActive(false);
            CommandBuilder.Build<ApplyFlagsCommand>().WithEnabled(true).Execute();
        }, typeof(HideTutorialRobotNodeInputParameters));
        cmdsFromPlaymaker(_ =>
        {
            // Input stays blocked while this loading screen is up. The hide command passes the
            // same lookup id and unblocks input, so show and hide work as a pair.
            LoadingScreenManager.SetInputBlocked(true);
            LoadingScreenManager.Show(StringLookup.Lookup(1458719750), false);
        }, typeof(ShowFullscreenLoadingScreenNodeCommandParameters));
        cmdsFromPlaymaker(_ =>
        {
            LoadingScreenManager.SetInputBlocked(false);
            LoadingScreenManager.Hide(StringLookup.Lookup(1458719750));
        }, typeof(HideFullscreenLoadingScreenNodeCommandParameters));
    }
    private void HandleGetCurrentCubeSelectedPlaymakerRequest(IPlayMakerDataRequest request)
    {
        CubeTypeID reultCubeID = CubeSelectionService.GetCubeType();
        // Formats the id as lowercase hexadecimal padded to eight digits, the same form the select
        // and setup commands parse. For example, id 26 becomes "0000001a".
        string res = Convert.ToString(reultCubeID.ID, 16).PadLeft(8,'0');
        request.AssignResults(new GetCurrentCubeSelectedPlaymakerRequestResult(res));
        request.Execute();
    }

    private void HandleCheckCurrentSelectedCategoryRequest(IPlayMakerDataRequest request)
    {
        CubeCategory tileCategory = CubeCategoryService.selectedCategory;
        request.AssignResults(new CheckCurrentSelectedCategoryRequestReturn(tileCategory));
        request.Execute();
    }

    private void HandleCheckActiveScreensRequest(IPlayMakerDataRequest request)
    {
        // True only when the inventory screen is the current screen; any other screen gives false.
        bool tileCategoryPopup = GuiScreenController.GetCurrentScreen() == GuiScreens.InventoryScreen;
        request.AssignResults(new CheckActiveScreensRequestReturn(tileCategoryPopup));
        request.Execute();
    }

    private void HandleTutorialCheckIfFilledRequest(IPlayMakerDataRequest request)
    {
        // Answers with the validator's AllPlacedCubesValid result for the placements added by the
        // setup command.
        bool isFilled = CubeLocationService.AllPlacedCubesValid();
        request.AssignResults(new CheckHasFilledAllCubeLocationsRequestReturn(isFilled));
        request.Execute();
    }

    private void HandleCheckInBuildModeRequest(IPlayMakerDataRequest request)
    {
        bool isMode = WorldSwitchService.GetCurrentMode() == WorldSwitchMode.BuildMode;
        request.AssignResults(new CheckInBuildModeRequestReturn(isMode));
        request.Execute();
    }

    /// <summary>
    /// Shows the loading screen, then answers the PlayMaker request only inside the loading-task
    /// callback, after that screen is hidden. This holds the PlayMaker flow until the callback
    /// runs.
    /// </summary>
    private void HandleSaveTutorialBayPlaymakerRequest(IPlayMakerDataRequest request)
    {
        OnEnter();
        TutorialService.StartLoadingTask(() =>
        {
            OnExit();
            request.Execute();
        });
    }


    private void HandleToggleShortcutHintsVisibility(CommandParametersBase input)
    {
        var enableHints = input.GetInputParameters<bool>();

        // True dispatches ShowHints and false dispatches HideHints.
        BuildModeHintEvent hintEvent = enableHints ? BuildModeHintEvent.ShowHints : BuildModeHintEvent.HideHints;
        _buildModeShortcutHintsObserveable.Dispatch(ref hintEvent);
    }

    private void HandleAdjustCameraPositionCmd(CommandParametersBase input)
    {
        AdjustCameraPositionNodeInputParameters    cmdInput      = input as AdjustCameraPositionNodeInputParameters;
        // Reads two vectors by index, 0 then 1, and passes them in that order to SaveCameraPose.
        // The input must be AdjustCameraPositionNodeInputParameters, because the as cast gives
        // null for any other type.
        Vector3 positionToMoveTowards = cmdInput.GetInputParameters<Vector3>(0);
        Vector3 cubeToCenter          = cmdInput.GetInputParameters<Vector3>(1);
        WorldSwitchService.SaveCameraPose(positionToMoveTowards, cubeToCenter);
    }

    private void HandleBlockAToolMode(CommandParametersBase input)
    {
        var mode    = input.GetInputParameters<IHudController.ReadinessState>();
        var disable = input.GetInputParameters<bool>();
        // True disables the given mode and false enables it again.
        if (disable)
        {
            ToolModeService.DisableToolMode(mode);
        }
        else
        {
            ToolModeService.EnableToolMode(mode);
        }
    }

    private void HandleSwitchingLockToolMode(CommandParametersBase input)
    {
        var enable = input.GetInputParameters<bool>();

        // Only the Select tool mode is locked or unlocked here.
        if (enable)
            ToolModeService.LockToolMode(IHudController.ToolMode.Select);
        else
            ToolModeService.UnlockToolMode(IHudController.ToolMode.Select);
    }

    private void HandleChangeToolModeNode(CommandParametersBase input)
    {
        var mode = input.GetInputParameters<IHudController.ReadinessState>();
        ToolModeService.ChangeToolMode(mode);
    }


    private void HandleLaunchIntoTestModeCmd(CommandParametersBase request)
    {
        bool isTutorial = false;
        // The room is flagged as a tutorial when fewer than 24 hours have passed since this
        // controller was constructed. For example, 3 hours gives true and 30 hours gives false.
        TimeSpan diff   = DateTime.UtcNow - firstTimePlayed;
        if (diff.TotalHours < 24)
        {
            isTutorial = true;
        }

        RoomSettings starterData =
            new RoomSettings(
                             StringLookup.Lookup(1458756976), false, GameModeType.TestMode, isTutorial);
        CommandBuilder.Build<LoadPlayerCommand>().Inject(starterData).Execute();
    }

    public override void OnEnter()
    {
        // Uses its own lookup id, separate from the fullscreen loading commands, and leaves input
        // unblocked.
        LoadingScreenManager.Show(StringLookup.Lookup(1458719852), false);
    }

    public override void OnExit()
    {
        LoadingScreenManager.Hide(StringLookup.Lookup(1458719852));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Dropping the screen makes HasTutorialScreen false. The members that dereference the
        // screen expect SetTutorialScreen to run again first.
        TutorialBaySceneStuff = null;
    }

    /// <summary>
    /// Not synced while no tutorial screen is set or once it was cleared on framework destruction.
    /// </summary>
    public override bool IsSynced()
    {
        return HasTutorialScreen() && TutorialBaySceneStuff.IsActive();
    }

    public override void ShowTutorialScreen()
    {
        GuiScreenController.ShowScreen(GuiScreens.MothershipTutorialScreen);
        TutorialNavigator.Disable();
    }

    public override void SetTutorialScreen(TutorialScreenBase tutorialScreenBase)
    {
        // The as cast stores null for any screen that is not a MothershipTutorialScreen.
        TutorialBaySceneStuff = tutorialScreenBase as MothershipTutorialScreen;
    }

    public override void HideTutorialScreen()
    {
        ScreenManager.ToggleMirror(true);
        // Hides both the GUI controller's screen entry and the stored screen object; the latter
        // must already be set.
        GuiScreenController.HideScreen(GuiScreens.MothershipTutorialScreen);
        TutorialBaySceneStuff.HideScreen();
    }

    public ScreenResult GetSyncState()
    {
        // Shows the stored screen as a side effect and always reports ScreenResult.None.
        TutorialBaySceneStuff.Show();
        return ScreenResult.None;
    }

    public bool IsOwner()
    {
        // Hides the stored screen as a side effect and always answers true.
        TutorialBaySceneStuff.HideScreen();
        return true;
    }
}
