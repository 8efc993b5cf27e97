/*
 * Exposes an EMP locator's range as one read-only float value.
 */
namespace Simulation
{
    public interface IEmpLocatorRangeComponent
    {
        float range { get; }
    }
}
