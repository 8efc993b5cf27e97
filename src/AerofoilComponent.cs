/// <summary>
/// Whether a part is off the screen and within the camera's range; TargetVisibilityState holds
/// both.
/// </summary>
internal interface AerofoilComponent
{
	bool offScreen { get; }
	bool inRange { get; }
}
