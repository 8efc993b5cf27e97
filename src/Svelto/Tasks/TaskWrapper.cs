using System.Collections;

namespace Svelto.Tasks
{
    /// <summary>
    /// Runs a task as an enumerator: the first step calls Execute (for an ITask), the following
    /// steps wait until the task is done.
    /// </summary>
    public class TaskWrapper : IEnumerator
    {
        public TaskWrapper(IAbstractTask task)
        {
            _task = task;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (_started == false)
            {
                _started = true;

                ITask task = _task as ITask;
                if (task != null)
                    task.Execute();
            }

            return _task.isDone == false;
        }

        public void Reset()
        {
            _started = false;
        }

        readonly IAbstractTask _task;
        bool _started;
    }
}
