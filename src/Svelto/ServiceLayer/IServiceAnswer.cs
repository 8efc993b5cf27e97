/*
 * Answer callbacks: a success action, plain or taking a result, plus the inherited failure action.
 */
using System;

namespace Svelto.ServiceLayer
{
    public interface IServiceAnswer : IServiceFailedAnswer
    {
        Action succeed { get; }
    }

    public interface IServiceAnswer<Success> : IServiceFailedAnswer
    {
        Action<Success> succeed { get; }
    }
}
