using UnityEngine;

namespace Simulation.Sight
{
	/// <summary>
	/// Marks a structure of the map (a team base, a capture point, the equalizer) as one that spots
	/// enemies; the spawn commands hand it to the structure's entity.
	/// </summary>
	internal sealed class SpotterStructureImplementor : MonoBehaviour, ActorBase
	{
		public float range = 216f;
		public float innerRange = 0f;

		public Vector3 spotPositionWorld
		{
			get { return transform.position; }
		}

		public float spotRange
		{
			get { return range; }
		}

		public float innerSpotRange
		{
			get { return innerRange; }
		}
	}
}
