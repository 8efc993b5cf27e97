using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts the secondary normal battle
/// from the play screen.
/// </summary>
internal interface SecondAxisInput : ICharacterInputListener, IComponent
{
    void OnNormalGamemodeSecondaryRequest();
}
