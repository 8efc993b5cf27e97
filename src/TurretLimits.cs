/// <summary>
/// How far a turret may turn: its azimuth and elevation bounds, the offset and scale of its
/// vertical aim, and the highest angle above the horizon that it may aim at in world space when
/// that limit is on.
/// </summary>
internal interface TurretLimits
{
	float GetMinAzimuth();
	float GetMaxAzimuth();
	float GetMinElevation();
	float GetMaxElevation();
	float verticalAngleOffset { get; }
	float verticalAngleMultiplier { get; }
	bool enableWorldSpaceLimit { get; }
	float maxVerticalAngleWorld { get; }
}
