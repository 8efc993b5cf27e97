using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts a normal battle from the
/// play screen.
/// </summary>
internal interface FourAxisInput : ICharacterInputListener, IComponent
{
    void OnResultsStatistics();

    void __n454766db34b31e31f39f999b() { OnResultsStatistics(); }
}
