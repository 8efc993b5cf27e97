/// <summary>
/// The steering of a vehicle turned by the camera: the angle between the camera and the vehicle,
/// and whether the steering was turned round to drive in reverse.
/// </summary>
internal interface ComponentLayout
{
	float GetCameraAngle();

	void __n97a984c65eaa3629ad99d352(float cameraAngle);

	void __n89dbbe7f9b6361c6063c0f3e(bool reversed);
}
