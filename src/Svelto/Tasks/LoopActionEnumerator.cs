using System;
using System.Collections;

namespace Svelto.Tasks
{
    /// <summary>
    /// Calls the action at each step and never ends: the routine running it stops it.
    /// </summary>
    public class LoopActionEnumerator : IEnumerator
    {
        public LoopActionEnumerator(Action action)
        {
            _action = action;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            _action();

            return true;
        }

        public void Reset()
        {
        }

        readonly Action _action;
    }
}
