// Stand-in for HutongGames.PlayMaker's Fsm, FsmState, FsmStateAction, FsmEvent and PlayMakerFSM: a state machine enters its start state, runs the state's actions, and moves on the events sent to it; FINISHED is sent when all of a state's actions have finished.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        public const string FinishedName = "FINISHED";

        public readonly string Name;

        public FsmEvent(string name)
        {
            Name = name;
        }
    }

    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }

    public class FsmState
    {
        public string Name;
        public FsmStateAction[] Actions = new FsmStateAction[0];
        public FsmTransition[] Transitions = new FsmTransition[0];

        public FsmState(string name)
        {
            Name = name;
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }

        // The game object of the state machine that runs this action.
        public GameObject Owner { get { return Fsm != null ? Fsm.Owner : null; } }

        public bool Finished { get; internal set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        public void Finish()
        {
            Finished = true;
            if (Fsm != null)
                Fsm.ActionFinished(this);
        }
    }

    public class Fsm
    {
        public readonly List<FsmState> States = new List<FsmState>();
        public readonly FsmVariables Variables = new FsmVariables();
        public string StartState;
        public GameObject Owner;

        public FsmState ActiveState { get; private set; }

        public void Start()
        {
            if (StartState != null)
                Enter(States.Find(s => s.Name == StartState));
        }

        public void Update()
        {
            FsmState state = ActiveState;
            if (state == null)
                return;
            foreach (FsmStateAction action in state.Actions)
            {
                if (ActiveState != state)
                    return;
                if (!action.Finished)
                    action.OnUpdate();
            }
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null)
                Event(fsmEvent.Name);
        }

        // Follows the active state's transition for the event, if it has one.
        public void Event(string eventName)
        {
            if (ActiveState == null)
                return;
            // Only the active state's own transitions are searched here. PlayMaker also tries the
            // machine's global transitions, which this stub lacks.
            foreach (FsmTransition transition in ActiveState.Transitions)
            {
                if (transition.EventName != eventName)
                    continue;
                FsmState next = States.Find(s => s.Name == transition.ToState);
                foreach (FsmStateAction action in ActiveState.Actions)
                    action.OnExit();
                Enter(next);
                return;
            }
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null)
                return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : ownerDefault.GameObject.Value;
        }

        internal void ActionFinished(FsmStateAction finished)
        {
            if (ActiveState == null || System.Array.IndexOf(ActiveState.Actions, finished) < 0)
                return;
            foreach (FsmStateAction action in ActiveState.Actions)
                if (!action.Finished)
                    return;
            Event(FsmEvent.FinishedName);
        }

        void Enter(FsmState state)
        {
            ActiveState = state;
            if (state == null)
                return;
            foreach (FsmStateAction action in state.Actions)
            {
                action.Fsm = this;
                action.Finished = false;
            }
            foreach (FsmStateAction action in state.Actions)
            {
                if (ActiveState != state)
                    return;
                action.OnEnter();
            }
            if (state.Actions.Length == 0)
                Event(FsmEvent.FinishedName);
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    public readonly HutongGames.PlayMaker.Fsm Fsm = new HutongGames.PlayMaker.Fsm();

    public HutongGames.PlayMaker.FsmVariables FsmVariables
    {
        get { return Fsm.Variables; }
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }

    void Awake()
    {
        Fsm.Owner = gameObject;
    }

    void Start()
    {
        Fsm.Start();
    }

    void Update()
    {
        Fsm.Update();
    }
}
