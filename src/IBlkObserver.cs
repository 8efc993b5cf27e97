/*
 * Combines character-input interfaces with a legacy component and adds add/remove registration for
 * CharacterInputState callbacks.
 */
using System;

interface IBlkObserver : CharacterInputSource, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
    void AddBlkListener(Action<CharacterInputState> listener);
    void RemoveBlkListener(Action<CharacterInputState> listener);
}
