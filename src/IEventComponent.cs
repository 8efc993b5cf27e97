/*
 * Input listener component that handles mouse button input.
 */
using Svelto.ES.Legacy;

internal interface IEventComponent : ICharacterInputListener, IComponent
{
    void HandleEvent(MouseButtonInput input);
}
