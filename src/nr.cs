/// <summary>
/// A node of MultiNodeEntityDescriptor that takes no component; no engine reads it.
/// </summary>
internal sealed class nr : Svelto.ECS.NodeWithID
{
}
