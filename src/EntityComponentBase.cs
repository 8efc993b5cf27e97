/*
 * CharacterInputSource that also lets callers add and remove CharacterInputState listeners.
 */
using System;
using Svelto.ES.Legacy;

internal interface EntityComponentBase : CharacterInputSource, ICharacterInputListener, IComponent
{
    void AddInputListener(Action<CharacterInputState> listener);
    void RemoveInputListener(Action<CharacterInputState> listener);
}
