using System;

/// <summary>
/// Passes each character input it receives on to its listeners.
/// </summary>
internal sealed class CharacterInputBroadcaster : IBlkObserver
{
	Action<CharacterInputState> _listeners;

	public void AddBlkListener(Action<CharacterInputState> listener)
	{
		_listeners += listener;
	}

	public void RemoveBlkListener(Action<CharacterInputState> listener)
	{
		_listeners -= listener;
	}

	public void HandleCharacterInput(CharacterInputState input)
	{
		if (_listeners != null)
			_listeners(input);
	}
}
