/*
 * Connects the ProgressTimer vote ticker to the surrender vote view. Handlers are registered when
 * dependencies are injected and removed when the framework is destroyed. Tick passes each frame's
 * delta to the ticker, and accept or decline input casts the local vote. Handlers update the
 * view's votes, timer and visibility and post Fabric sound events. They dereference voteView, so
 * BindVoteView must have run before the ticker fires them.
 */
using System;
using System.Collections;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using Svelto.Context;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;

internal sealed class SurrenderVotePresenter : IInitialize, IWaitForFrameworkDestruction, ITickable, CharacterInputSource, ICharacterInputListener, IComponent
{
    private TargetLockTracker arenaState;
    private ProgressTimer voteTicker;
    private ICommandFactory commandFactory;

    [Inject]
    internal TargetLockTracker ArenaState { private get { return arenaState; } set { arenaState = value; } }
    [Inject]
    internal ProgressTimer VoteTicker { private get { return voteTicker; } set { voteTicker = value; } }
    [Inject]
    internal ICommandFactory CommandFactory { private get { return commandFactory; } set { commandFactory = value; } }

    private SurrenderVoteView voteView;
    private int voteCount;

    public void OnDependenciesInjected()
    {
        // OnVotesUpdated is the flag listener, OnVoteStarted the tick listener and OnVoteFinished
        // the start listener. Complete and pause both end up calling PlayerVoted on the view. The
        // frame action calls OnVoteTimedOut and the frame value calls OnTimerUpdated.
        VoteTicker.AddFlagListener(new Action<FasterList<bool>, int>(OnVotesUpdated));
        VoteTicker.AddTickListener(new Action<int>(OnVoteStarted));
        VoteTicker.AddStartListener(new Action(OnVoteFinished));
        VoteTicker.AddCompleteListener(new Action(OnPlayerVoted));
        VoteTicker.AddPauseListener(new Action(OnPlayerInitiatedVote));
        VoteTicker.QueueFrameAction(new Action(OnVoteTimedOut));
        VoteTicker.QueueFrameValue(new Action<double>(OnTimerUpdated));
    }

    public void OnFrameworkDestroyed()
    {
        // Each removal passes a new delegate for the same method, matching the set registered in
        // OnDependenciesInjected.
        VoteTicker.RemoveFlagListener(new Action<FasterList<bool>, int>(OnVotesUpdated));
        VoteTicker.RemoveTickListener(new Action<int>(OnVoteStarted));
        VoteTicker.RemoveStartListener(new Action(OnVoteFinished));
        VoteTicker.RemoveCompleteListener(new Action(OnPlayerVoted));
        VoteTicker.RemovePauseListener(new Action(OnPlayerInitiatedVote));
        VoteTicker.QueueFrameStop(new Action(OnVoteTimedOut));
        VoteTicker.QueueFrameTime(new Action<double>(OnTimerUpdated));
    }

    public void HandleCharacterInput(CharacterInputState input)
    {
        // Input only counts while Running is false, and the first vote sets it true, so later
        // presses are ignored here.
        if (!VoteTicker.Running)
        {
            // Accept is checked first, so if both axes are positive the vote is yes.
            if(input.axisValues[(int)CharacterInputAxis.ACCEPT_SURRENDER] > 0f)
            {
                // voteCount is only incremented, here and in the decline branch.
                voteCount++;
                VoteTicker.Running = true;
                Vote(true);
            }
            else if(input.axisValues[(int)CharacterInputAxis.DECLINE_SURRENDER] > 0f)
            {
                voteCount++;
                VoteTicker.Running = true;
                Vote(false);
            }
        }
    }

    public void BindVoteView(SurrenderVoteView view)
    {
        voteView = view;
    }

    public void UnbindVoteView(SurrenderVoteView view)
    {
        voteView = null;
    }

    /// <summary>
    /// The tick clock and the frame clock both advance by the same dt.
    /// </summary>
    public void Tick(float dt)
    {
        VoteTicker.AdvanceTickTime(dt);
        VoteTicker.AdvanceFrameTime(dt);
    }

    private void Vote(bool yes)
    {
        // The vote command runs before the ticker resumes, and the view is then marked as voted
        // directly.
        CommandFactory.Build<SurrenderVoteCommand>().Inject(yes).Execute();
        VoteTicker.Resume();
        OnPlayerVoted();
    }

    private void OnVotesUpdated(FasterList<bool> votes, int totalPlayers)
    {
        voteView.UpdateVotes(votes, totalPlayers);
        // The sound is chosen from the last entry in votes, which is the most recent one.
        if (votes[votes.Count - 1])
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458826973), EventAction.PlaySound);
        else
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458826949), EventAction.PlaySound);
    }

    private void OnTimerUpdated(double timeLeft)
    {
        // The timer display updates only while IsRunning() reports false.
        if(!VoteTicker.IsRunning())
        {
            voteView.UpdateTimer(timeLeft);
        }
    }

    private void OnVoteTimedOut()
    {
        if(!VoteTicker.IsRunning())
        {
            // A timeout while IsRunning() is false casts a no vote for the player.
            Vote(false);
        }
    }

    private void OnVoteStarted(int totalPlayers)
    {
        voteView.ShowTimer();
        voteView.Show(totalPlayers);
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458826794), EventAction.PlaySound);
    }

    private void OnVoteFinished()
    {
        TaskRunner.Instance.Run(new Func<IEnumerator>(HideAfterDelay));
    }

    /// <summary>
    /// Hides the view two seconds after the vote ends, posting a sound just before hiding.
    /// </summary>
    private IEnumerator HideAfterDelay()
    {
        yield return new WaitForSecondsEnumerator(2f);

        EventManager.Instance.PostEvent(StringLookup.Lookup(1458827006), EventAction.PlaySound);

        voteView.Hide();
    }

    private void OnPlayerVoted()
    {
        voteView.PlayerVoted();
    }

    private void OnPlayerInitiatedVote()
    {
        voteView.PlayerVoted();
    }
}
