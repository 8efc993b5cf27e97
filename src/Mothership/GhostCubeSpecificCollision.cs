using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The colliders a module cube uses as a ghost cube in place of its own.
	/// </summary>
	internal sealed class GhostCubeSpecificCollision : MonoBehaviour
	{
		public Collider[] cubeColliders;

		public Collider[] ghostCubeColliders;

		public void SwitchToGhostCubeColliders()
		{
			for (int i = 0; i < cubeColliders.Length; i++)
			{
				cubeColliders[i].enabled = false;
			}
			for (int i = 0; i < ghostCubeColliders.Length; i++)
			{
				ghostCubeColliders[i].enabled = true;
			}
		}
	}
}
