using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// Aims build mode's ghost cube: each frame the ray from the camera through the pointer finds the
	/// face of the robot's cube under it, and the ghost takes the cell beside that face, the face's
	/// normal and the cube type chosen to place. It hands the ghost to those who wait for it, and
	/// tells the placement whether the cell aimed at can take the cube.
	/// </summary>
	internal sealed class GhostCubeCaster : MonoBehaviour, ICubeCaster, IInitialize
	{
		[Inject]
		internal GhostCubeService GhostCubes { private get; set; }

		[Inject]
		internal IVoxelGrid Grid { private get; set; }

		[Inject]
		internal CubeColorUpdaterRegistry Selection { private get; set; }

		[Inject]
		internal CubeEventsSource Placement { private get; set; }

		[Inject]
		internal MirrorModeController Mirror { private get; set; }

		private GhostCube ghost;

		public bool canPlace { get; private set; }
		public bool isAdjacentSuitableCube { get; private set; }
		public bool ghostIntersectsFloor { get; private set; }
		public bool outSideTheGrid { get; private set; }
		public bool axisAlligned { get { return true; } }
		public Int3 displacement { get { return new Int3(); } }
		public bool changingCube { get; set; }
		public bool requiresMirrorMode { get; set; }
		public bool ghostIntersectsCubes { get; private set; }
		public bool ghostIntersectsGhost { get; private set; }

		public void OnDependenciesInjected()
		{
			ghost = GetComponent<GhostCube>();
			ghost.cubeCaster = this;
			if (!requiresMirrorMode)
				GhostCubes.SetGhostCube(ghost);
		}

		public void SetGhostIntersects(bool intersectsFloor, bool intersectsCubes, bool intersectsGhost)
		{
			ghostIntersectsFloor = intersectsFloor;
			ghostIntersectsCubes = intersectsCubes;
			ghostIntersectsGhost = intersectsGhost;
		}

		private void Update()
		{
			RaycastHit hit = new RaycastHit();
			isAdjacentSuitableCube = Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && Grid.GetCellView(Grid.GetGridPositionFromHit(hit, 0)) != null;
			if (!isAdjacentSuitableCube)
			{
				canPlace = false;
				return;
			}
			ghost.currentCube = Selection.GetCubeType();
			ghost.finalGridPos = Grid.GetGridPositionFromHit(hit, 1);
			ghost.cubeUp = hit.normal;
			if (requiresMirrorMode)
			{
				// The mirror ghost takes the cell across the line that MirrorLineDisplay shows: the
				// middle cell of its 49-cell level, or the side of that cell that the line is on.
				int line, side;
				Mirror.GetMirrorLine(out line, out side);
				ghost.finalGridPos.x = 2 * (49 / 2 + line) + side - ghost.finalGridPos.x;
				ghost.cubeUp.x = -ghost.cubeUp.x;
			}
			outSideTheGrid = !Grid.IsVoxelOccupied(ghost.finalGridPos);
			SetGhostIntersects(ghost.finalGridPos.y < 0, Grid.IsVoxelEmpty(ghost.finalGridPos), false);
			canPlace = Placement.IsBlockedPlacement(ghost.finalGridPos, this);
		}
	}
}
