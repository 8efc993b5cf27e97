/// <summary>
/// The steering of a vehicle turned by the camera: the angle between the camera and the vehicle,
/// and whether the steering was turned round to drive in reverse.
/// </summary>
internal interface ComponentLayout
{
	float GetCameraAngle();

	void SetCameraAngle(float cameraAngle);

	void SetReversed(bool reversed);
}
