/// <summary>
/// Whether the weapon's zoom is held in or not.
/// </summary>
public enum ZoomState
{
	Default,
	Hold,

	ZoomedIn = Hold,
}
