/// <summary>
/// Component of the entity node set in slot 5: the speed of the turret's motor, which the turret
/// aim engine turns it by.
/// </summary>
internal interface ITurretMotorSpeed
{
	float GetMotorSpeed();
}
