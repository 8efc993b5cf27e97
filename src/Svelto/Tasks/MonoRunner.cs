using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Tasks
{
    /// <summary>
    /// A scheduler driven by the engine's frame loop: a hidden object, kept across scene loads,
    /// carries a component whose update steps every task of the runner once. A task is stepped a
    /// first time as soon as it is started, as the engine does with its own coroutines. A task that
    /// throws is dropped and the exception logged.
    /// </summary>
    public abstract class MonoRunner : IRunner
    {
        protected MonoRunner(string name)
        {
            GameObject holder = new GameObject(name);
            UnityEngine.Object.DontDestroyOnLoad(holder);
            _behaviour = holder.AddComponent<RunnerBehaviour>();
        }

        public void StartCoroutine(IEnumerator task)
        {
            if (Step(task))
                _started.Add(task);
        }

        public void StopAllCoroutines()
        {
            List<IEnumerator> tasks = new List<IEnumerator>(_tasks);
            tasks.AddRange(_started);
            _tasks.Clear();
            _started.Clear();

            foreach (IEnumerator task in tasks)
            {
                PausableTask pausable = task as PausableTask;
                if (pausable != null)
                {
                    pausable.Stop();
                    Step(pausable);
                }
            }
        }

        protected RunnerBehaviour behaviour
        {
            get { return _behaviour; }
        }

        /// <summary>
        /// One tick: every task once, those started during the tick from the next one.
        /// </summary>
        protected void Tick()
        {
            _tasks.AddRange(_started);
            _started.Clear();

            // A step may stop every task of the runner, which empties the list.
            for (int i = 0; i < _tasks.Count; i++)
            {
                if (Step(_tasks[i]) == false && i < _tasks.Count)
                    _tasks[i] = null;
            }

            _tasks.RemoveAll(task => task == null);
        }

        static bool Step(IEnumerator task)
        {
            try
            {
                return task.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);

                return false;
            }
        }

        readonly RunnerBehaviour _behaviour;
        readonly List<IEnumerator> _tasks = new List<IEnumerator>();
        readonly List<IEnumerator> _started = new List<IEnumerator>();
    }

    /// <summary>
    /// The component of a runner's hidden object: it calls the runner's tick from the phase of
    /// the frame the runner asked for.
    /// </summary>
    public sealed class RunnerBehaviour : MonoBehaviour
    {
        internal Action onUpdate;
        internal Action onFixedUpdate;
        internal Action onLateUpdate;

        void Update()
        {
            if (onUpdate != null)
                onUpdate();
        }

        void FixedUpdate()
        {
            if (onFixedUpdate != null)
                onFixedUpdate();
        }

        void LateUpdate()
        {
            if (onLateUpdate != null)
                onLateUpdate();
        }
    }

    /// <summary>
    /// Steps its tasks once a frame, in the frame's update.
    /// </summary>
    public class UpdateMonoRunner : MonoRunner
    {
        public UpdateMonoRunner(string name) : base(name)
        {
            behaviour.onUpdate = Tick;
        }
    }

    /// <summary>
    /// Steps its tasks once a physics step.
    /// </summary>
    public class PhysicMonoRunner : MonoRunner
    {
        public PhysicMonoRunner(string name) : base(name)
        {
            behaviour.onFixedUpdate = Tick;
        }
    }

    /// <summary>
    /// The default scheduler of TaskRunner: once a frame, in the frame's update.
    /// </summary>
    public class CoroutineMonoRunner : MonoRunner
    {
        public CoroutineMonoRunner(string name) : base(name)
        {
            behaviour.onUpdate = Tick;
        }
    }
}
