using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts a normal battle from the
/// play screen.
/// </summary>
internal interface FourAxisInput : ICharacterInputListener, IComponent
{
    void OnResultsStatistics();
}
