using System.Collections;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The tool that shoots the ghost cube into the robot in the garage. It holds where the cube
	/// goes: its cell, the cell it is placed against and its rotation; a launcher decides how it
	/// fires, and the cube it places flies from the launcher to its place.
	/// </summary>
	internal abstract class CubeLauncher : MonoBehaviour
	{
		public float launchDuration = 0.25f;

		[Inject]
		internal CubePlacementService machineBuilder { get; set; }

		[Inject]
		internal PhysicsCollisionTicker machineCollisionChecker { get; set; }

		protected GhostCube _ghostCube;
		protected Int3 _destinationCubeGridPos;
		protected Int3 _destinationAdjacentGridPos;
		protected Quaternion _destinationCubeRotation;

		protected abstract void ActuallyFireCubeLauncher();

		/// <summary>
		/// Makes the cube fly from the launcher to where it was placed.
		/// </summary>
		protected void AddCubeLaunchTweener(GameObject cube)
		{
			StartCoroutine(Fly(cube.transform, cube.transform.position));
		}

		private IEnumerator Fly(Transform cube, Vector3 destination)
		{
			Vector3 start = transform.position;
			float elapsed = 0f;
			while (elapsed < launchDuration && cube != null)
			{
				cube.position = Vector3.Lerp(start, destination, elapsed / launchDuration);
				elapsed += Time.deltaTime;
				yield return null;
			}
			if (cube != null)
			{
				cube.position = destination;
			}
		}
	}
}
