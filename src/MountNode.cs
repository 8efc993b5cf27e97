using Svelto.ECS;

/// <summary>
/// A weapon part whose particles play a sound as they expire: whether the part is enabled, and
/// its particles with their sound.
/// </summary>
internal sealed class MountNode : NodeWithID
{
	public AmmoData jcd;

	public ParticleSoundData jcc;
}
