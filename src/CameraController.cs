using System;

/// <summary>
/// One switch of the battle that many parts listen to: the result commands set it as the match
/// ends (true on a win, false on a defeat or a draw), and every listener hears the value. Bound
/// once in the battle's container.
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
}
