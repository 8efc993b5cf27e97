/// <summary>
/// How a movement part pushes the machine: a thruster only along its own direction, a mech walker
/// both ways.
/// </summary>
public enum ControlKind
{
	Thruster,
	MechWalker
}
