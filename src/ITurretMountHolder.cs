/// <summary>
/// Component of the entity node set in slot 2: how the turret is mounted, which the turret aim
/// engine reads.
/// </summary>
internal interface ITurretMountHolder : IMountModeProvider
{
}
