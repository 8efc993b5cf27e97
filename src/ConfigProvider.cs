using System;

/// <summary>
/// Tells its listeners that the battle's countdown has finished and the game is on, when the
/// command that ends the countdown applies it. Bound once in the battle's container.
/// </summary>
internal sealed class ConfigProvider
{
	private event Action listeners;

	public void jic(Action listener)
	{
		listeners += listener;
	}

	public void jid(Action listener)
	{
		listeners -= listener;
	}

	/// <summary>
	/// Tells every listener, in the order that they were added.
	/// </summary>
	public void Apply()
	{
		if (listeners != null)
		{
			listeners();
		}
	}
}
