using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace Svelto.Tasks.Enumerators
{
    /// <summary>
    /// Yields until the request is done, or until the timeout in seconds has passed (a negative
    /// timeout waits as long as it takes); the request is left as it is then.
    /// </summary>
    public class WWWEnumerator : IEnumerator
    {
        public WWWEnumerator(WWW www, float timeout)
        {
            _www = www;
            _timeout = timeout;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (_timer == null)
                _timer = Stopwatch.StartNew();

            if (_www.isDone)
                return false;

            return _timeout < 0 || _timer.Elapsed.TotalSeconds < _timeout;
        }

        public void Reset()
        {
            _timer = null;
        }

        readonly WWW _www;
        readonly float _timeout;
        Stopwatch _timer;
    }
}
