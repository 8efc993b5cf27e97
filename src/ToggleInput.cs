using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component told when the connection turns on or off; the
/// world-switch input component registers it on its toggle chain.
/// </summary>
internal interface ToggleInput : ICharacterInputListener, IComponent
{
    void OnConnectionChanged(bool connected);
}
