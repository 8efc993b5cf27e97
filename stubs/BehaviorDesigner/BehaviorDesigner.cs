// Stand-in for BehaviorDesigner.Runtime: the behaviour manager, behaviour trees and shared variables; no tree data exists here, so a tree has no task to run.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public enum UpdateIntervalType
    {
        EveryFrame,
        SpecifiedSeconds,
        Manual
    }

    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        public UpdateIntervalType UpdateInterval = UpdateIntervalType.EveryFrame;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        // Runs one update of the tree; the stand-in holds no tasks, so there is nothing to run.
        public void Tick(BehaviorTree behavior)
        {
        }
    }

    public class BehaviorTree : MonoBehaviour
    {
        readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        // Sets the tree's variable of that name, which its tasks read.
        public void SetVariableValue(string name, object value)
        {
            variables[name] = value;
        }
    }

    public abstract class SharedVariable<T>
    {
        public T Value;
    }
}
