/// <summary>
/// A node component of a machine's damage effects, with no members of its own that its node
/// reads.
/// </summary>
internal interface DamageComponent
{
}
