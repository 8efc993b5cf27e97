/// <summary>
/// The root that a scroll signal bubbles up to.
/// </summary>
internal interface IScrollChainRoot
{
}
