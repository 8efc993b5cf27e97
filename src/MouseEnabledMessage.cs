/// <summary>
/// Signal that enables the buttons that listen for it again.
/// </summary>
internal sealed class MouseEnabledMessage
{
}
