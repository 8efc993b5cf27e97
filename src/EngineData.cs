/// <summary>
/// A node component of an aim targeting entity, with no members of its own that its node reads.
/// </summary>
internal interface EngineData
{
}
