using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component with a no-argument Initialize.
/// </summary>
internal interface ThreeAxisInput : ICharacterInputListener, IComponent
{
    void Initialize();
}
