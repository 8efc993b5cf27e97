using System.Collections;

namespace Svelto.Tasks
{
    /// <summary>
    /// What starting a task hands back: an enumerator that another task may yield to wait, until
    /// the started task has ended, without stepping it a second time.
    /// </summary>
    public class ContinuationWrapper : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return _completed == false;
        }

        public void Reset()
        {
            _completed = false;
        }

        internal void Completed()
        {
            _completed = true;
        }

        volatile bool _completed;
    }
}
