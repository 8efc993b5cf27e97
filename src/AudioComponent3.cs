/// <summary>
/// How fast a machine moves forward and whether it is reversing, for its engine sounds;
/// VehicleMotionState holds both.
/// </summary>
internal interface AudioComponent3
{
	float currentSpeed { get; set; }
	bool movingBackwards { get; set; }
}
