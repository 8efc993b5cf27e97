/*
 * Asks the player to confirm, then removes a robot through a service request and updates the
 * garage afterwards. Inject stores the robot id, Execute starts ConfirmDismantle on the task
 * runner, and that coroutine picks the refresh path or the dismantle path by the number of
 * unlocked slots. Both paths show a loading indicator, clear the pending amount, despawn the cube
 * copy and wait for their request before reloading the garage; a failed request falls back to
 * Cleanup.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class DismantleRobotCommand : IInjectableCommand<uint>, ICommand
{
    private uint robotId;

    public DismantleRobotCommand()
    {
    }

    [Inject]
    internal SellDialogController DialogService
    {
        get;
        set;
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get;
        set;
    }

    [Inject]
    internal GarageMediator Robots
    {
        private get;
        set;
    }

    [Inject]
    internal LoadingScreenController LoadingIndicator
    {
        private get;
        set;
    }

    [Inject]
    internal CubeEventsSource SessionTracker
    {
        private get;
        set;
    }

    public ICommand Inject(uint id)
    {
        this.robotId = id;
        return this;
    }

    public void Execute()
    {
        TaskRunner.Instance.Run(new Func<IEnumerator>(this.ConfirmDismantle));
    }

    private IEnumerator ConfirmDismantle()
    {
        this.DialogService.ShowLabels(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709547U)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709525U)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709619U)));
        bool confirmed = false;
        // The dialog callback writes the player's choice into confirmed before the coroutine
        // resumes; a declined dialog ends here without any request.
        yield return this.DialogService.WaitUntilHidden(new Action<bool>(result => confirmed = result));
        if (!confirmed)
        {
            yield break;
        }
        // More than one unlocked slot, for example 2, takes RefreshRobot; 1 or fewer takes
        // DismantleRobot.
        if (this.Robots.CountUnlockedSlots() > 1L)
        {
            yield return this.RefreshRobot();
        }
        else
        {
            yield return this.DismantleRobot();
        }
    }

    private IEnumerator RefreshRobot()
    {
        this.LoadingIndicator.Show(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)), false);
        this.Robots.ClearPendingAmount();
        this.SessionTracker.DespawnCubesCopy();
        RefreshRobotRequest refreshRequest = this.RequestFactory.Create<RefreshRobotRequest, uint>(this.robotId);
        TaskService refreshTask = new TaskService(refreshRequest);
        yield return new TaskWaitSequence(refreshTask, new Action(() =>
        {
            this.LoadingIndicator.Show(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)), false);
        }), new Action(() =>
        {
            this.LoadingIndicator.Hide(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)));
        })).GetEnumerator();
        // Hides the indicator again after the wait, whatever the sequence's callbacks did.
        this.LoadingIndicator.Hide(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)));
        // On success the robot-dismantled analytics event is sent, the garage reloads, and the
        // slot for this robot id is applied before editing ends.
        if (refreshTask.succeeded)
        {
            AnalyticsEvents.SendEvent(DeltaDNAEventName.robotDismantled);
            yield return this.Robots.ReloadRoutineFactory();
            this.Robots.ApplySlotAndRefresh(this.robotId);
            this.Robots.FinishEditing();
        }
        else
        {
            yield return this.Cleanup();
        }
    }

    private IEnumerator DismantleRobot()
    {
        this.LoadingIndicator.Show(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)), false);
        this.Robots.ClearPendingAmount();
        this.SessionTracker.DespawnCubesCopy();
        DismantleRobotRequest dismantleRequest = this.RequestFactory.Create<DismantleRobotRequest, uint>(this.robotId);
        TaskService dismantleTask = new TaskService(dismantleRequest);
        yield return new TaskWaitSequence(dismantleTask, new Action(() =>
        {
            this.LoadingIndicator.Show(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)), false);
        }), new Action(() =>
        {
            this.LoadingIndicator.Hide(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)));
        })).GetEnumerator();
        this.LoadingIndicator.Hide(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707160U)));
        // Unlike the refresh path, success only reloads and refreshes the garage view, without
        // applying a slot or finishing editing.
        if (dismantleTask.succeeded)
        {
            AnalyticsEvents.SendEvent(DeltaDNAEventName.robotDismantled);
            yield return this.Robots.ReloadRoutineFactory();
            this.Robots.RefreshGarageView();
        }
        else
        {
            yield return this.Cleanup();
        }
    }

    /// <summary>
    /// Runs after a failed request: reloads the garage data, refreshes the view and ends editing.
    /// </summary>
    private IEnumerator Cleanup()
    {
        yield return this.Robots.ReloadRoutineFactory();
        this.Robots.RefreshGarageView();
        this.Robots.FinishEditing();
    }
}
