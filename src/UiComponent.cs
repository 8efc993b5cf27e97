/// <summary>
/// Component of a game entity that its node calls Ui: whether its thruster pushed this frame and
/// in which direction, which the cube movement engine keeps.
/// </summary>
internal interface UiComponent : IForceState
{
}
