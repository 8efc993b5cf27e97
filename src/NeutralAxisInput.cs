using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component exposing a no-argument Update.
/// </summary>
internal interface NeutralAxisInput : ICharacterInputListener, IComponent
{
    void Update();
}
