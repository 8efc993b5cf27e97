using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component with a no-argument Apply.
/// </summary>
internal interface TwoAxisInput : ICharacterInputListener, IComponent
{
    void Apply();
}
