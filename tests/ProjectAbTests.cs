/*
 * Small game services are each built by hand with their dependencies set directly: a world-switch
 * reset, an AI target registry, Photon command retries and result handling, CPU limits, task
 * breaking and an altitude sampler. The nested types at the end give these services fixed inputs.
 * ListTicker records tickables, CpuFigures returns set CPU figures, and ProbeCommand and
 * ProbeQuery are minimal commands that count their executions and finishes.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Simulation.Hardware.Weapons;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class ProjectAbTests
{
    [Fact]
    public void AChangeOfSpeedTierMakesTheUsedWorldSwitchPendingAgain()
    {
        IntObservable5 speedTiers = new IntObservable5();
        SpeedTierResetSwitch resetSwitch = new SpeedTierResetSwitch();
        // The observable is set before OnDependenciesInjected is called by hand, as the container
        // would call it after injection.
        resetSwitch.SpeedTierObservable = speedTiers;
        resetSwitch.OnDependenciesInjected();

        // Executing in a mode uses the switch up, so it is no longer pending until the speed tier
        // changes.
        resetSwitch.Execute(WorldSwitchMode.SimulationMP);
        Assert.False(resetSwitch.IsPending());

        speedTiers.Dispatch(3);
        Assert.True(resetSwitch.IsPending());
    }

    [Fact]
    public void ATargetRegisteredAgainNoLongerAnswersForItsOldObject()
    {
        AiTeamService targets = new AiTeamService();
        GameObject first = new GameObject("first");
        GameObject second = new GameObject("second");

        targets.RegisterGameObject(TargetType.Player, 4, first);
        // Registering id 4 again replaces the first object both ways, so the reverse lookup for
        // the first object throws KeyNotFoundException.
        targets.RegisterGameObject(TargetType.Player, 4, second);

        Assert.Same(second, targets.GetGameObject(TargetType.Player, 4));
        Assert.Equal(4, targets.GetTargetId(TargetType.Player, second));
        Assert.Throws<KeyNotFoundException>(() => targets.GetTargetId(TargetType.Player, first));
        // Ids are kept per target type, so id 4 as a Player says nothing about id 4 as a TeamBase.
        Assert.False(targets.IsRegistered(TargetType.TeamBase, 4));

        targets.RemoveTarget(TargetType.Player, 4);
        Assert.False(targets.IsRegistered(TargetType.Player, 4));
    }

    [Fact]
    public void AFailedSendIsSentAgainUntilItsRetriesRunOutAndThenFails()
    {
        ProbeCommand command = new ProbeCommand();
        ServiceBehaviour failure = null;
        command.SetAnswer(new ServiceAnswer(() => { }, behaviour => failure = behaviour));

        // ProbeCommand allows 2 retries: each of the first two failures calls Execute again,
        // raising executions to 2 with no failure reported.
        command.OnSendFailed(new Exception("lost"));
        command.OnSendFailed(new Exception("lost"));
        Assert.Equal(2, command.executions);
        Assert.Null(failure);

        // The third failure finds the retries used up, so Execute is not called and the answer's
        // failure callback gets the cannot-send reason.
        command.OnSendFailed(new Exception("lost"));
        Assert.Equal(2, command.executions);
        Assert.NotNull(failure);
        Assert.Equal(ServiceReasonCode.STR_REASON_CODE_IMPOSSIBLE_TO_SEND_MESSAGE, failure.reasonID);
    }

    [Fact]
    public void ATypedCommandPassesItsParsedResultOnSuccessAndTheCodeOnAServerError()
    {
        ProbeQuery query = new ProbeQuery();
        int result = 0;
        ServiceBehaviour failure = null;
        query.SetAnswer(new ServiceAnswer<int>(value => result = value, behaviour => failure = behaviour));

        // A non-zero return code goes to the failure callback with that code, and the success
        // callback is not called, so result stays 0.
        query.Receive(new OperationResponse { ReturnCode = 31, Parameters = new Dictionary<byte, object>() });
        Assert.Equal(31, failure.errorCode);
        Assert.Equal(0, result);

        // Return code 0 runs ParseResponse, which reads parameter 5 as 42. finished is 2 because
        // OnRequestFinished ran for the error and for the success.
        query.Receive(new OperationResponse { ReturnCode = 0, Parameters = new Dictionary<byte, object> { { 5, 42 } } });
        Assert.Equal(42, result);
        Assert.Equal(2, query.finished);
    }

    [Fact]
    public void APlainCommandRefusedReportsTheServersCodeAndLeavesTheRosterAsItWas()
    {
        // The roster is put in SessionCache, so the assert can show a refused request leaves that
        // same object in place.
        Authentication.User.Initialize("ann", null, "session", false, null);
        RosterList roster = new RosterList("party", "ann");
        SessionCache.serviceCache = roster;
        ServiceBehaviour failure = null;
        PlatoonInfoRequest2 request = new PlatoonInfoRequest2();
        request.SetAnswer(new ServiceAnswer(behaviour => failure = behaviour));

        // Return code 7 reaches the failure callback with the server-error reason and the code
        // itself.
        request.Receive(new OperationResponse { ReturnCode = 7, Parameters = new Dictionary<byte, object>() });
        Assert.Equal(7, failure.errorCode);
        Assert.Equal(ServiceReasonCode.STR_REASON_CODE_SERVER_ERROR, failure.reasonID);
        Assert.Same(roster, SessionCache.serviceCache);
    }

    [Fact]
    public void CpuAboveTheBaseCapacityLocksAModeAndCosmeticCpuCountsOnlyUpToItsCap()
    {
        // used equals baseCapacity here, which still counts as enabled; one more CPU, 1001, is
        // above the base and locks the mode.
        CpuFigures figures = new CpuFigures { used = 1000, baseCapacity = 1000, cosmeticCapacity = 50 };
        Svelto.IoC.Container container = new Svelto.IoC.Container();
        container.Bind<BrawlService>().AsInstance(figures);
        CpuLimitAvailabilityCheck check = container.Inject(new CpuLimitAvailabilityCheck());
        CpuBudgetCalculator calculator = container.Inject(new CpuBudgetCalculator());

        Assert.Equal(GameModeAvailabilityState.Enabled, check.GetGameModeAvailability(null));
        figures.used = 1001;
        Assert.Equal(GameModeAvailabilityState.CPUTooHighLocked, check.GetGameModeAvailability(null));

        // Cosmetic CPU counts up to its cap of 50: 30 counts fully (300 - 30 = 270), while 80
        // counts only as 50 (300 - 50 = 250).
        Assert.Equal(270u, calculator.CalculateRemainingCpu(300, 30));
        Assert.Equal(250u, calculator.CalculateRemainingCpu(300, 80));
    }

    [Fact]
    public void BreakItEndsTheWholeChainOfRoutinesAsAStopDoes()
    {
        List<string> steps = new List<string>();
        bool stopped = false;
        // The action passed third is the one that sets stopped, and it is what the last assert
        // checks.
        Svelto.Tasks.PausableTask task = new Svelto.Tasks.PausableTask(Outer(steps), null, () => stopped = true, null);

        // MoveNext is pumped until the task reports it has ended.
        while (task.MoveNext())
        {
        }

        // Neither "after inner" nor "after break" is recorded: Break.It from the inner routine
        // ended the outer one too.
        Assert.Equal(new[] { "outer", "inner" }, steps);
        Assert.True(stopped);
    }

    [Fact]
    public void TheAltitudeSamplerAveragesItsLastHeightsAboveTheGround()
    {
        GameObject body = new GameObject("body");
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        ListTicker ticker = new ListTicker();
        ProtocolOperation sampler = new ProtocolOperation();
        sampler.StartSampling(rigidbody, 2f, ticker);
        float height = float.NaN;
        sampler.Subscribe(value => height = value, visible => { });
        // StartSampling hands the sampler to the ticker it is given, so ListTicker's list holds
        // it.
        Assert.Same(sampler, ticker.added[0]);

        body.transform.position = new Vector3(0f, 12f, 0f);
        // Each reading here is 2 under the body's y, so y 12 gives 10 and, once y is 22, the
        // average of 10 and 20 is 15.
        sampler.Tick(0.1f);
        Assert.Equal(10f, height);

        body.transform.position = new Vector3(0f, 22f, 0f);
        sampler.Tick(0.1f);
        Assert.Equal(15f, height);
    }

    /// <summary>
    /// Only records what is added and removed; nothing ticks, so the test calls Tick itself.
    /// </summary>
    sealed class ListTicker : Svelto.Ticker.Legacy.ITicker
    {
        public readonly List<Svelto.Ticker.Legacy.ITickableBase> added = new List<Svelto.Ticker.Legacy.ITickableBase>();

        public void Add(Svelto.Ticker.Legacy.ITickableBase tickable) { added.Add(tickable); }

        public void Remove(Svelto.Ticker.Legacy.ITickableBase tickable) { added.Remove(tickable); }
    }

    /// <summary>
    /// "after inner" is recorded only if the inner routine's result lets this one go on.
    /// </summary>
    static System.Collections.IEnumerator Outer(List<string> steps)
    {
        steps.Add("outer");
        yield return Inner(steps);
        steps.Add("after inner");
    }

    static System.Collections.IEnumerator Inner(List<string> steps)
    {
        steps.Add("inner");
        yield return Svelto.Tasks.Break.It;
        steps.Add("after break");
    }

    /// <summary>
    /// Only the three fields feed the figures read by the checks; the listener methods do nothing
    /// and the stats routines end at once.
    /// </summary>
    sealed class CpuFigures : BrawlService
    {
        public uint used;
        public uint baseCapacity;
        public uint cosmeticCapacity;

        public System.Collections.IEnumerator LoadStats() { yield break; }
        public System.Collections.IEnumerator WaitForStatsRoutine() { yield break; }
        public void NotifyChanged() { }
        public void AddRemainingChangedListener(Action<uint> a) { }
        public void RemoveRemainingChangedListener(Action<uint> a) { }
        public void AddCosmeticChangedListener(Action<uint> a) { }
        public void RemoveCosmeticChangedListener(Action<uint> a) { }
        public uint BaseCapacity() => baseCapacity;
        public uint BonusCapacity() => baseCapacity;
        public uint RemainingCapacity() => used;
        public uint TotalUsed() => used;
        public uint CosmeticUsed() => 0;
        public uint CosmeticCapacity() => cosmeticCapacity;
    }

    /// <summary>
    /// Execute only counts, so a retry shows up without anything being sent.
    /// </summary>
    sealed class ProbeCommand : PhotonCommandBase
    {
        public int executions;

        public ProbeCommand() : base("probe", "probe", 0)
        {
        }

        protected override short Priority()
        {
            return 0;
        }

        protected override byte RetryCount()
        {
            return 2;
        }

        protected override byte GetOperationCode()
        {
            return 7;
        }

        protected override OperationRequest CreateOperationRequest()
        {
            return new OperationRequest();
        }

        public override void Execute()
        {
            executions++;
        }
    }

    /// <summary>
    /// ParseResponse reads parameter 5 as an int and is reached only for the successful response;
    /// an empty dictionary would throw KeyNotFoundException there.
    /// </summary>
    sealed class ProbeQuery : PhotonResultCommandBase<int>
    {
        public int finished;

        public ProbeQuery() : base("probe", "probe", 0)
        {
        }

        protected override short Priority()
        {
            return 0;
        }

        protected override byte RetryCount()
        {
            return 0;
        }

        protected override byte GetOperationCode()
        {
            return 8;
        }

        protected override OperationRequest CreateOperationRequest()
        {
            return new OperationRequest();
        }

        protected override int ParseResponse(OperationResponse response)
        {
            return (int)response.Parameters[5];
        }

        protected override void OnRequestFinished()
        {
            finished++;
        }

        public override void Execute()
        {
        }
    }
}
