/*
 * Holds one settable flag that switches a machine's functional parts on or off.
 */
namespace Simulation.Hardware
{
    public interface IMachineFunctionalComponent
    {
        bool functionalsEnabled { get; set; }
    }
}
