/*
 * Holds a multicast delegate of character input listeners and passes each HandleCharacterInput
 * call to all of them in the order they were added.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal sealed class CharacterInputComponent : EntityComponentBase, CharacterInputSource, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<CharacterInputState> characterListeners;

	public void AddInputListener(Action<CharacterInputState> listener)
	{
		// Lock-free add: take a snapshot of the field, build a combined delegate, and
		// CompareExchange it in only if the field still holds the snapshot. If another thread
		// changed the field in between, the loop retries with the newer value.
		Action<CharacterInputState> action = this.characterListeners;
		Action<CharacterInputState> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<CharacterInputState>>(ref this.characterListeners, (Action<CharacterInputState>)Delegate.Combine(action2, listener), action);
		}
		while (action != action2);
	}

	public void RemoveInputListener(Action<CharacterInputState> listener)
	{
		Action<CharacterInputState> action = this.characterListeners;
		Action<CharacterInputState> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<CharacterInputState>>(ref this.characterListeners, (Action<CharacterInputState>)Delegate.Remove(action2, listener), action);
		}
		while (action != action2);
	}

	public void HandleCharacterInput(CharacterInputState input)
	{
		// Invokes the delegate directly, so at least one listener must be registered before input
		// arrives.
		this.characterListeners(input);
	}
}
