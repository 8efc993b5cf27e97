/// <summary>
/// The key under which the main context binds its server time check screen.
/// </summary>
internal interface FrameworkFlag
{
}
