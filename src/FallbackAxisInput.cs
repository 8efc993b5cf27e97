using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut runs a build mode action.
/// </summary>
internal interface FallbackAxisInput : ICharacterInputListener, IComponent
{
    void OnInMatchDebugOutput();
}
