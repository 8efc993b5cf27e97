/// <summary>
/// A node component of a weapon's settings, with no members of its own that its node reads.
/// </summary>
internal interface StatsComponent
{
}
