using UnityEngine;

/// <summary>
/// The two corners of a battle's map, which its scene places: the first at the largest x and the
/// smallest z, the second at the opposite corner. When injected it hands them to the map's bounds,
/// from which the pings placed on the minimap take their place in the world.
/// </summary>
internal sealed class MapBounds : MonoBehaviour, Svelto.IoC.IInitialize
{
	public Transform cornerA, cornerB;

	[Svelto.IoC.Inject]
	internal MapBoundsProvider Bounds { private get; set; }

	void Svelto.IoC.IInitialize.OnDependenciesInjected() { Bounds.SetMapBounds(cornerA, cornerB); }
}
