using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Svelto.WeakEvents
{
    /// <summary>
    /// Holds a delegate without keeping its owner alive: once the owner is collected the action is
    /// no longer valid and calling it does nothing. A lambda's own closure is held strongly, since
    /// nothing else holds it.
    /// </summary>
    public abstract class WeakActionBase
    {
        protected WeakActionBase(Delegate action)
        {
            _method = action.Method;

            object target = action.Target;
            if (target == null)
                return;

            if (target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                _strongTarget = target;
            else
                _weakTarget = new WeakReference(target);
        }

        public bool IsValid
        {
            get { return _weakTarget == null || _weakTarget.IsAlive; }
        }

        /// <summary>
        /// True when this holds the given delegate's method on the same owner.
        /// </summary>
        public bool Is(Delegate action)
        {
            object target = _weakTarget != null ? _weakTarget.Target : _strongTarget;

            return _method == action.Method && ReferenceEquals(target, action.Target);
        }

        protected void Invoke(object[] data)
        {
            object target = _strongTarget;

            if (_weakTarget != null)
            {
                target = _weakTarget.Target;
                if (target == null)
                    return;
            }

            try
            {
                _method.Invoke(target, data);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        readonly MethodInfo _method;
        readonly object _strongTarget;
        readonly WeakReference _weakTarget;
    }

    public class WeakAction : WeakActionBase
    {
        public WeakAction(Action action) : base(action)
        {
        }

        public void Invoke()
        {
            Invoke(null);
        }
    }

    public class WeakAction<T1> : WeakActionBase
    {
        public WeakAction(Action<T1> action) : base(action)
        {
        }

        public void Invoke(T1 data)
        {
            Invoke(new object[] { data });
        }
    }

    public class WeakAction<T1, T2> : WeakActionBase
    {
        public WeakAction(Action<T1, T2> action) : base(action)
        {
        }

        public void Invoke(T1 data1, T2 data2)
        {
            Invoke(new object[] { data1, data2 });
        }
    }
}
