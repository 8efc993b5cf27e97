/// <summary>
/// The cooldown of one weapon of a player: the elapsed time it was last carried over at, the value
/// carried, and how many times it was carried since the cooldown started.
/// </summary>
internal sealed class CooldownState2
{
	public float kkw;
	public float kkx;
	public int kky;
}
