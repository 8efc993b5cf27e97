/// <summary>
/// Left or right of the machine's centre.
/// </summary>
public enum LateralSide
{
	Left,
	Right
}
