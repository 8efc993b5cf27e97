/// <summary>
/// Base of the mothership's controllers that the context builds as engines; its users call
/// nothing on it, so it holds no members.
/// </summary>
internal abstract class BaseEntityViewsInEngine
{
}
