/// <summary>
/// How a vehicle accelerates: the acceleration its motorized wheels give, how long it takes to
/// reach it, how far along that ramp it is, and the sideways force of its wheels.
/// </summary>
internal interface DriveState
{
	float GetAcceleration();

	void SetAcceleration(float value);

	float GetAccelerationProgress();

	void SetAccelerationProgress(float value);

	float GetTimeToMaxAcceleration();

	void SetTimeToMaxAcceleration(float value);

	float GetAverageSidewaysForce();

	void SetAverageSidewaysForce(float value);
}
