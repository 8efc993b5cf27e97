using Svelto.ECS;

/// <summary>
/// Node built for each player entity; no engine reads a component from it.
/// </summary>
internal sealed class TextureNode : NodeWithID
{
}
