using System.Collections;
using System.Diagnostics;

namespace Svelto.Tasks.Enumerators
{
    /// <summary>
    /// Yields until the given seconds of real time have passed since its first step. Once done it
    /// starts over, so one instance can be yielded again and again.
    /// </summary>
    public class WaitForSecondsEnumerator : IEnumerator
    {
        public WaitForSecondsEnumerator(float seconds)
        {
            _seconds = seconds;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (_timer == null)
                _timer = Stopwatch.StartNew();

            if (_timer.Elapsed.TotalSeconds < _seconds)
                return true;

            _timer = null;

            return false;
        }

        public void Reset()
        {
            _timer = null;
        }

        readonly float _seconds;
        Stopwatch _timer;
    }
}
