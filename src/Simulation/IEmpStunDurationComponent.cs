/*
 * Exposes how long an EMP stun lasts as one read-only float value.
 */
namespace Simulation
{
    public interface IEmpStunDurationComponent
    {
        float stunDuration { get; }
    }
}
