using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks
{
    /// <summary>
    /// A set of tasks run as one: it is an enumerator itself, so it is run or yielded like any
    /// other, and onComplete is raised when the last of its tasks has ended. Tasks are removed as
    /// they end, so an ended collection can be filled and run again.
    /// </summary>
    public abstract class TaskCollection : IEnumerator, IEnumerable
    {
        public event Action onComplete;

        protected TaskCollection()
        {
            tasks = new List<IEnumerator>();
        }

        protected TaskCollection(int initialSize)
        {
            tasks = new List<IEnumerator>(initialSize);
        }

        protected TaskCollection(IEnumerable<IEnumerator> enumerators) : this()
        {
            foreach (IEnumerator enumerator in enumerators)
                Add(enumerator);
        }

        public object Current { get; protected set; }

        public TaskCollection Add(IEnumerator enumerator)
        {
            if (enumerator == null)
                throw new ArgumentNullException("enumerator");

            tasks.Add(enumerator);

            return this;
        }

        public TaskCollection Add(IAbstractTask task)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            return Add(new TaskWrapper(task));
        }

        public bool MoveNext()
        {
            if (StepTasks())
                return true;

            Current = null;

            if (onComplete != null)
                onComplete();

            return false;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Lets a collection be filled with an initializer; what it enumerates is itself.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// One step of the collection; false once every task has ended.
        /// </summary>
        protected abstract bool StepTasks();

        protected readonly List<IEnumerator> tasks;
    }

    /// <summary>
    /// Runs its tasks one after the other, in the order they were added.
    /// </summary>
    public class SerialTaskCollection : TaskCollection
    {
        public SerialTaskCollection()
        {
        }

        public SerialTaskCollection(int initialSize) : base(initialSize)
        {
        }

        /// <summary>
        /// What the running task yields is handed on as this collection's Current, so the runner
        /// above treats it as the task's own yield.
        /// </summary>
        protected override bool StepTasks()
        {
            while (tasks.Count > 0)
            {
                IEnumerator task = tasks[0];

                if (task.MoveNext())
                {
                    Current = task.Current;

                    return true;
                }

                tasks.RemoveAt(0);
            }

            return false;
        }
    }

    /// <summary>
    /// Runs its tasks side by side: each step of the collection steps every task once.
    /// </summary>
    public class ParallelTaskCollection : TaskCollection
    {
        public ParallelTaskCollection()
        {
        }

        public ParallelTaskCollection(IEnumerator[] enumerators) : base(enumerators)
        {
        }

        /// <summary>
        /// Each task has a stepper of its own, so what it yields is waited for without holding
        /// the others back. Tasks are only added at the end, so the two lists stay in step.
        /// </summary>
        protected override bool StepTasks()
        {
            for (int i = _steppers.Count; i < tasks.Count; i++)
                _steppers.Add(new PausableTask(tasks[i], null, null, null));

            for (int i = tasks.Count - 1; i >= 0; i--)
            {
                if (_steppers[i].MoveNext() == false)
                {
                    tasks.RemoveAt(i);
                    _steppers.RemoveAt(i);
                }
            }

            Current = null;

            return tasks.Count > 0;
        }

        readonly List<PausableTask> _steppers = new List<PausableTask>();
    }
}
