/// <summary>
/// Component of a game entity's user interface that its node holds; no engine reads a member of it.
/// </summary>
internal interface UiComponent
{
}
