/// <summary>
/// Which end of the machine a wheel is on; the rear wheels steer the other way.
/// </summary>
public enum WheelSide
{
	Front,
	Rear,

	// Other names of the rear, where the steering sign flips.
	Back = Rear,
	Pos = Rear,
}
