using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The ghost of the cube about to be placed in build mode: which cube type it is, where on the
	/// grid it would go and which of the cube's rotations it shows. A step of the rotate axis turns
	/// it a quarter turn about the face it is aimed at.
	/// </summary>
	internal sealed class GhostCube : MonoBehaviour, ComponentBase3
	{
		public CubeTypeID currentCube;

		public Int3 finalGridPos;

		public int rotation;

		/// <summary>
		/// The normal of the face the ghost is aimed at, and the caster that found the cell.
		/// </summary>
		public Vector3 cubeUp;

		public ICubeCaster cubeCaster;

		/// <summary>
		/// The rotation that the cube's orientation index stands for.
		/// </summary>
		public Quaternion GetFinalCubeRotation()
		{
			return CubeOrientationData.GetOrientation(rotation);
		}

		public void HandleEditingInput(AxisValueBuffer input)
		{
			float step = input[EditingInputAxis.ROTATE_CUBE];
			if (step != 0f)
			{
				rotation = CubeOrientationData.FindOrientationIndex(CubeOrientationData.GetNearestOrientation(Quaternion.AngleAxis(90f * Mathf.Sign(step), cubeUp) * GetFinalCubeRotation()));
			}
		}
	}
}
