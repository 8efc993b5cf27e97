/*
 * Exposes a failure callback taking a ServiceBehaviour.
 */
using System;

namespace Svelto.ServiceLayer
{
    public interface IServiceFailedAnswer
    {
        Action<ServiceBehaviour> failed { get; }
    }
}
