/*
 * A node with an ID that carries one machine functional component reference.
 */
using Simulation.Hardware;
using Svelto.ECS;

internal sealed class MachineNode5 : NodeWithID
{
        public IMachineFunctionalComponent MachineComponent;

        public MachineNode5()
        {
        }
}
