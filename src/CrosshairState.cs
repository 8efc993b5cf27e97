/// <summary>
/// The accuracy of a weapon's crosshair: what moving, firing again and again and the weapon's own
/// modifier add to its spread, and the total. The two named states, Base and Hit, are what the
/// crosshair shows: its plain look, or its look just after a hit.
/// </summary>
internal class CrosshairState
{
	public static readonly CrosshairState Base = new CrosshairState();
	public static readonly CrosshairState Hit = new CrosshairState();

	public float movementAccuracyModifier;
	public float repeatFiringModifier;
	public float crosshairAccuracyModifier;
	public float totalAccuracy;
}
