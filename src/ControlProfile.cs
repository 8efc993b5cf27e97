/// <summary>
/// Immutable pairing of a flag word with control settings; isEnabled is always false, since only
/// the constructor sets it.
/// </summary>
internal sealed class ControlProfile
{
	public readonly uint flags;

	public readonly ControlSettings controlSettings;

	public readonly bool isEnabled;

	public ControlProfile(uint flags, ControlSettings controlSettings)
	{
		this.flags = flags;
		this.controlSettings = controlSettings;
		this.isEnabled = false;
	}
}
