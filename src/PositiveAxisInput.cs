using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component with a no-argument Refresh.
/// </summary>
internal interface PositiveAxisInput : ICharacterInputListener, IComponent
{
    void Refresh();
}
