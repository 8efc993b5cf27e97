/// <summary>
/// Which side of its machine a part is on.
/// </summary>
public enum MachineSide
{
	Left,
	Right,
	Middle,
	Centre
}
