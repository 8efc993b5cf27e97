/// <summary>
/// Node pairing a spawn point body handle with explosion settings.
/// </summary>
internal sealed class SpawnInfo : VehicleNode3
{
	public IBodyHandle spawnPoint;
	public IExplosionSettings spawnConfig;
}
