/*
 * Holds a settable functionalsEnabled flag, which is true when the object is constructed.
 */
using Simulation.Hardware;

internal sealed class MachineFunctionalState : IMachineFunctionalComponent
{
	public MachineFunctionalState()
	{
		this.functionalsEnabled = true;
	}

	public bool functionalsEnabled
	{
		get;
		set;
	}
}
