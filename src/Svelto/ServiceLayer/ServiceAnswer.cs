/*
 * Bundles a success callback and a failure callback that receives a ServiceBehaviour. The untyped
 * class has a plain success callback, and the generic class has one that takes a result of type T.
 * Constructors store the callbacks through private setters, and read-only properties expose them.
 * Either callback may be null, since the single-argument constructors pass null for the other.
 */
using System;
namespace Svelto.ServiceLayer
{
    public class ServiceAnswer : IServiceAnswer, IServiceFailedAnswer
    {
        public ServiceAnswer(Action success, Action<ServiceBehaviour> fail)
        {
            SetSucceed(success);
            SetFailed(fail);
        }

        /// <summary>
        /// The failure callback stays null here, so invoking failed without a null check would
        /// throw.
        /// </summary>
        public ServiceAnswer(Action success) : this (success, null)
        {}
        
        public ServiceAnswer(Action<ServiceBehaviour> fail) : this(null, fail)
        {}

        public Action succeed
        {
            get
            {
                return succeedCallback;
            }
        }

        void SetSucceed(Action success)
        {
            succeedCallback = success;
        }

        public Action<ServiceBehaviour> failed
        {
            get
            {
                return failedCallback;
            }
        }

        void SetFailed(Action<ServiceBehaviour> fail)
        {
            failedCallback = fail;
        }

        Action succeedCallback;
        Action<ServiceBehaviour> failedCallback;
    }

    public class ServiceAnswer<T> : IServiceAnswer<T>, IServiceFailedAnswer
    {
        public ServiceAnswer(Action<T> success, Action<ServiceBehaviour> fail)
        {
            SetSucceed2(success);
            SetFailed2(fail);
        }

        /// <summary>
        /// As with the untyped class, failed is null after this constructor.
        /// </summary>
        public ServiceAnswer(Action<T> success) : this (success, null)
        {}

        public Action<T> succeed
        {
            get
            {
                return succeedCallback2;
            }
        }

        void SetSucceed2(Action<T> success)
        {
            succeedCallback2 = success;
        }

        public Action<ServiceBehaviour> failed
        {
            get
            {
                return failedCallback2;
            }
        }

        void SetFailed2(Action<ServiceBehaviour> fail)
        {
            failedCallback2 = fail;
        }

        Action<T> succeedCallback2;
        Action<ServiceBehaviour> failedCallback2;
    }
}
