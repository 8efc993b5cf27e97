/// <summary>
/// The registry of machine parts that the hub's composition root binds once and hands to every
/// machine builder. The builders call none of its members yet, so it holds nothing.
/// </summary>
internal sealed class PartRegistryService
{
}
