using System;

/// <summary>
/// One switch of the battle that many parts listen to: the battle's commands set it as the game
/// starts and ends, as the controls are locked and as the player is destroyed, and every listener
/// hears the new value. Bound once in the battle's container.
/// </summary>
internal sealed class CameraController
{
	private event Action<bool> listeners;

	public void ncz(Action<bool> listener)
	{
		listeners += listener;
	}

	public void nda(Action<bool> listener)
	{
		listeners -= listener;
	}

	/// <summary>
	/// Tells every listener the value, in the order that they were added.
	/// </summary>
	public void ndb(bool value)
	{
		if (listeners != null)
		{
			listeners(value);
		}
	}

	public void WhenPlayerIsDestroyed(Action<bool> listener) { ncz(listener); }
	public void RemoveWhenPlayerIsDestroyed(Action<bool> listener) { nda(listener); }

	public void SetEnabled(bool value) { ndb(value); }
	public void SetInputEnabled(bool value) { ndb(value); }
	public void SetLocked(bool value) { ndb(value); }
}
