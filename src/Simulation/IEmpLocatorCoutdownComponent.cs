/*
 * Read-only countdown length paired with a settable running timer for an EMP locator.
 */
namespace Simulation
{
    public interface IEmpLocatorCoutdownComponent
    {
        float countdown { get; }
        float countdownTimer { get; set; }
    }
}
