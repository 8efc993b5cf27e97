using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut opens the test mode screen.
/// </summary>
internal interface PositiveAxisInput : ICharacterInputListener, IComponent
{
    void OnDebugStatistics();
}
