using System;
using System.Collections.Generic;

namespace Svelto.WeakEvents
{
    /// <summary>
    /// An event whose listeners are held as WeakActions. It is used like a delegate field:
    /// ev = ev + listener (a null event starts a new one), ev = ev - listener, ev.Invoke().
    /// </summary>
    public class WeakEvent
    {
        public static WeakEvent operator +(WeakEvent weakEvent, Action action)
        {
            if (weakEvent == null)
                weakEvent = new WeakEvent();

            weakEvent._listeners.Add(new WeakAction(action));

            return weakEvent;
        }

        public static WeakEvent operator -(WeakEvent weakEvent, Action action)
        {
            if (weakEvent == null)
                return null;

            for (int i = weakEvent._listeners.Count - 1; i >= 0; i--)
            {
                if (weakEvent._listeners[i].Is(action))
                {
                    weakEvent._listeners.RemoveAt(i);
                    break;
                }
            }

            return weakEvent;
        }

        /// <summary>
        /// Calls every listener whose owner is alive and forgets the others.
        /// </summary>
        public void Invoke()
        {
            WeakAction[] listeners = _listeners.ToArray();

            foreach (WeakAction listener in listeners)
            {
                if (listener.IsValid)
                    listener.Invoke();
                else
                    _listeners.Remove(listener);
            }
        }

        readonly List<WeakAction> _listeners = new List<WeakAction>();
    }
}
