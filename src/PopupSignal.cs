/// <summary>
/// Marks the root that the popups of the social screens bubble their signals up to.
/// </summary>
internal interface PopupSignal
{
}
