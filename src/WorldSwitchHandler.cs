/*
 * Sends level-ended and level-started analytics around world mode switches. On each mode change it
 * queues a level-ended task on the switch controller and stores new labels built from the mode. It
 * then starts a coroutine that waits for loading to finish before reporting the level start. The
 * start event carries loadout details when the profile request succeeds and only the labels
 * otherwise. Listening starts after injection and stops on framework destruction.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class WorldSwitchHandler : CubeStatsBase, IInitialize, IWaitForFrameworkDestruction
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WorldSwitchController worldSwitchNotifier;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MatchService garageService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IVoxelGrid ownedCubes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IServiceRequestFactory serviceRequests;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadingFlowController progressTracker;

    [Svelto.IoC.Inject]
    internal WorldSwitchController WorldSwitchNotifier
    {
        private get
        {
            return this.worldSwitchNotifier;
        }
        set
        {
            this.worldSwitchNotifier = value;
        }
    }

    [Svelto.IoC.Inject]
    internal MatchService GarageService
    {
        private get
        {
            return this.garageService;
        }
        set
        {
            this.garageService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IVoxelGrid OwnedCubes
    {
        private get
        {
            return this.ownedCubes;
        }
        set
        {
            this.ownedCubes = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return this.serviceRequests;
        }
        set
        {
            this.serviceRequests = value;
        }
    }

    [Svelto.IoC.Inject]
    internal LoadingFlowController ProgressTracker
    {
        private get
        {
            return this.progressTracker;
        }
        set
        {
            this.progressTracker = value;
        }
    }

    void IInitialize.OnDependenciesInjected()
    {
        this.WorldSwitchNotifier.AddModeChangedListener(new Action<WorldSwitchMode>(this.OnModeChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.WorldSwitchNotifier.RemoveModeChangedListener(new Action<WorldSwitchMode>(this.OnModeChanged));
    }

    private IEnumerator SendLevelEnded()
    {
        // The labels are read here, when OnModeChanged calls this method, not when the task later
        // runs, so the ended event carries the labels from before SetLabels replaces them.
        string secondLabel = this.GetSecondLabel();
        string firstLabel = this.GetFirstLabel();
        return this.SendLevelEndedWith(secondLabel, firstLabel);
    }

    private IEnumerator SendLevelEndedWith(string secondLabel, string firstLabel)
    {
        // Because this is an iterator, the analytics call happens only when the task is first
        // advanced, not when OnModeChanged creates it.
        AnalyticsEvents.SendLevelEnded(secondLabel, firstLabel);
        yield break;
    }

    private void OnModeChanged(WorldSwitchMode mode)
    {
        // Must come before SetLabels, since SendLevelEnded reads the labels immediately.
        this.WorldSwitchNotifier.GetTasks().Add(this.SendLevelEnded());
        string text = mode.ToString();
        string description = this.BuildLevelDescription(mode);
        this.SetLabels(text, description);
        // Runs on the TaskRunner so the level-start event waits for loading instead of firing
        // during the switch.
        TaskRunner.Instance.Run(new Func<IEnumerator>(this.SendLevelStarted));
    }

    private IEnumerator SendLevelStarted()
    {
        // Polls once per step until loading has finished.
        while (this.ProgressTracker.IsLoading())
        {
            yield return null;
        }
        ProfileRequest2 request = this.ServiceRequests.Create<ProfileRequest2>();
        TaskService<LoadoutSettings> service = new TaskService<LoadoutSettings>(request);
        // Suspends until the profile request completes; succeeded and result are read only after
        // that.
        yield return service;
        if (service.succeeded)
        {
            LoadoutSettings result = service.result;
            uint num = result.Slots;
            // Any nonzero Capacity counts as racing.
            bool isRacing = result.Capacity != 0u;
            string controlType = result.Controls.controlType.ToString();
            bool useVerticalMotion = result.Controls.verticalStrafing;
            // Counts cosmetic cubes among the owned grid's selected objects and passes that count
            // as shellIDOnWeaponSlot.
            int shellIDOnWeaponSlot = this.CountCubesInCategory(this.OwnedCubes.GetSelectedObjects().GetEnumerator(), CubeCategory.Cosmetic);
            AnalyticsEvents.SendLevelStarted(this.GetSecondLabel(), this.GetFirstLabel(), num, isRacing, controlType, useVerticalMotion, shellIDOnWeaponSlot);
        }
        else
        {
            AnalyticsEvents.SendLevelStarted(this.GetSecondLabel(), this.GetFirstLabel());
        }
    }

    private string BuildLevelDescription(WorldSwitchMode mode)
    {
        // Other modes keep the description from BuildDescription unchanged.
        string text = this.BuildDescription();
        // Single-player and garage modes replace the description with a fixed string or with an empty
        // one.
        if (mode == WorldSwitchMode.SimulationSP || mode == WorldSwitchMode.GarageMode)
        {
            if (this.GarageService.CanAdvance() || WorldSwitchController.IsTestRun())
            {
                text = StringLookup.Lookup(1458702882);
            }
            else
            {
                text = string.Empty;
            }
        }
        return text;
    }
}
