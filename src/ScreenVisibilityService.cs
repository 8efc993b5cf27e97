using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the screen-edge indicators of the battle: which machines show one, and where on the
/// screen (a viewport point, 0 to 1 on each axis) each one stands.
/// </summary>
internal sealed class ScreenVisibilityService
{
	/// <summary>
	/// Shows the indicator of the machine.
	/// </summary>
	public void iut(int machineId)
	{
		_indicators[machineId] = new Indicator();
	}

	/// <summary>
	/// Hides the indicator of the machine.
	/// </summary>
	public void iuu(int machineId)
	{
		_indicators.Remove(machineId);
	}

	/// <summary>
	/// Moves a shown indicator; isOffScreen tells whether the point was clamped to an edge.
	/// </summary>
	public void ius(int machineId, Vector3 viewportPosition, bool isOffScreen)
	{
		Indicator indicator;
		if (_indicators.TryGetValue(machineId, out indicator))
		{
			indicator.viewportPosition = viewportPosition;
			indicator.isOffScreen = isOffScreen;
		}
	}

	private sealed class Indicator
	{
		public Vector3 viewportPosition;

		public bool isOffScreen;
	}

	private readonly Dictionary<int, Indicator> _indicators = new Dictionary<int, Indicator>();
}
