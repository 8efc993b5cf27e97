/// <summary>
/// Part that raises the fired event of a weapon node; the event names it as sender.
/// </summary>
internal interface bki
{
}
