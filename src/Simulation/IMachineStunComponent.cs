using Svelto.ECS.Legacy;

namespace Simulation
{
    public interface IMachineStunComponent
    {
        /// <summary>
        /// Set by the EMP that stuns the machine, with the locator's id and the time left; the
        /// stun engine counts the timer down and clears the flag when it runs out. Each change is
        /// dispatched with the machine's id.
        /// </summary>
        bool stunned { get; set; }
        float stunTimer { get; set; }
        int stunningEmpLocator { get; set; }
        Dispatcher<IMachineStunComponent, int> machineStunned { get; }
        /// <summary>
        /// Dispatched when the server reports the machine's stun, with the machine's id.
        /// </summary>
        Dispatcher<IMachineStunComponent, int> remoteMachineStunned { get; }
    }
}
