/// <summary>
/// Component of a game entity's timer that its node holds; no engine reads a member of it.
/// </summary>
internal interface TimerComponent
{
}
