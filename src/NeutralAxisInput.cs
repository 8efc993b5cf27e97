using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts single player from the play
/// screen.
/// </summary>
internal interface NeutralAxisInput : ICharacterInputListener, IComponent
{
    void OnSinglePlayerRequested();
}
