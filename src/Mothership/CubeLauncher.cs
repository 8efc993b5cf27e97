using System.Collections;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The tool that shoots the ghost cube into the robot in the garage. It holds where the cube
	/// goes: its cell, the cell it is placed against and its rotation; a launcher decides how it
	/// fires, and the cube it places flies from the launcher to its place. The cube manipulator
	/// axis drives it: forward fires the ghost cube into its cell when the hub's placement rule
	/// takes its cube there, back removes the cube under the pointer, each while build mode's input
	/// mask allows placing or removing.
	/// </summary>
	internal abstract class CubeLauncher : MonoBehaviour, ComponentBase3, IInitialize
	{
		public float launchDuration = 0.25f;

		[Inject]
		internal CubePlacementService machineBuilder { get; set; }

		[Inject]
		internal PhysicsCollisionTicker machineCollisionChecker { get; set; }

		[Inject]
		internal IInputMaskService InputService { private get; set; }

		[Inject]
		internal GhostCubeService GhostCubes { private get; set; }

		[Inject]
		internal AssetCatalog PlacementRules { private get; set; }

		[Inject]
		internal IVoxelGrid Grid { private get; set; }

		protected GhostCube _ghostCube;
		protected Int3 _destinationCubeGridPos;
		protected Int3 _destinationAdjacentGridPos;
		protected Quaternion _destinationCubeRotation;

		protected abstract void ActuallyFireCubeLauncher();

		public void OnDependenciesInjected()
		{
			// The mirror ghost's launcher fires the ghost that it stands on.
			_ghostCube = GetComponent<GhostCube>();
			if (_ghostCube == null)
				GhostCubes.RegisterToGhostCube(ghost => _ghostCube = ghost);
		}

		public void HandleEditingInput(AxisValueBuffer input)
		{
			float manipulator = isActiveAndEnabled ? input[EditingInputAxis.CUBE_MANIPULATOR] : 0f;
			if (manipulator > 0f && _ghostCube != null && InputService.IsAllowed(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.PlaceCubeAction) && PlacementRules.IsValidPlacement(_ghostCube.finalGridPos.ToVector3(), _ghostCube.GetFinalCubeRotation(), _ghostCube.currentCube))
			{
				_destinationCubeGridPos = _ghostCube.finalGridPos;
				_destinationAdjacentGridPos = _ghostCube.finalGridPos - new Int3(_ghostCube.cubeUp);
				_destinationCubeRotation = _ghostCube.GetFinalCubeRotation();
				ActuallyFireCubeLauncher();
			}
			else if (manipulator < 0f && InputService.IsAllowed(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.RemoveCubeAction))
			{
				GridCellView cell = Grid.GetCellView(Grid.GetHoveredVoxel());
				if (cell != null)
				{
					machineBuilder.RemoveCube(cell.GetTarget());
				}
			}
		}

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
