using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut enters the build mode from the
/// garage.
/// </summary>
internal interface ThreeAxisInput : ICharacterInputListener, IComponent
{
    void OnEditModeRequested();
}
