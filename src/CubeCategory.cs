/// <summary>
/// Categories of cube, with None at zero as the default value.
/// </summary>
public enum CubeCategory
{
	None = 0,
	Chassis = 1,
	Driving = 2,
	Special = 3,
	Hardware = 4,
	Cosmetic = 5,
}
