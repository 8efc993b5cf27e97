/// <summary>
/// Has no members of its own; everything comes from EyeNode.
/// </summary>
internal sealed class AuxiliaryContextRoot : EyeNode
{
}
