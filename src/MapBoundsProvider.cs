using System;
using UnityEngine;

/// <summary>
/// Hands the two corners that bound the map to its listeners; a listener added after the corners
/// are known gets them at once.
/// </summary>
internal sealed class MapBoundsProvider
{
	Action<Transform, Transform> _listeners;
	Transform _cornerA;
	Transform _cornerB;

	public void AddMapBoundsListener(Action<Transform, Transform> listener)
	{
		_listeners += listener;
		if (_cornerA != null && _cornerB != null)
			listener(_cornerA, _cornerB);
	}

	public void SetMapBounds(Transform cornerA, Transform cornerB)
	{
		_cornerA = cornerA;
		_cornerB = cornerB;
		if (_listeners != null)
			_listeners(cornerA, cornerB);
	}
}
