/*
 * Relays each character input state to every subscribed listener through one event, with methods
 * to add and remove listeners.
 */
using System;

internal sealed class CharacterInputHandler : EntityComponentBase, CharacterInputSource, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	public event Action<CharacterInputState> CharacterInputListener;

	public void AddInputListener(Action<CharacterInputState> listener)
	{
		CharacterInputListener += listener;
	}

	public void RemoveInputListener(Action<CharacterInputState> listener)
	{
		CharacterInputListener -= listener;
	}

	public void HandleCharacterInput(CharacterInputState input)
	{
		CharacterInputListener(input);
	}
}
