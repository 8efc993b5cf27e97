using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts the secondary normal battle
/// from the play screen.
/// </summary>
internal interface SecondAxisInput : ICharacterInputListener, IComponent
{
    void OnNormalGamemodeSecondaryRequest();

    void __n38d40f4e92fa49c96c7500e7() { OnNormalGamemodeSecondaryRequest(); }
}
