/*
 * Exposes a dispatcher, typed with this interface and an int, for activating an EMP stun.
 */
using Svelto.ECS.Legacy;

namespace Simulation
{
    public interface IEmpStunActivationComponent
    {
        Dispatcher<IEmpStunActivationComponent, int> activateEmpStun { get; }
    }
}
