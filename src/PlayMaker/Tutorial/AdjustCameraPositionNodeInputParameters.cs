using System;
using UnityEngine;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to move the camera: where it moves towards, and the cube it centres on.
	/// Both are Vector3, so they are asked for by index.
	/// </summary>
	public class AdjustCameraPositionNodeInputParameters : CommandParametersBase
	{
		private Vector3 m_PositionToMoveTowards;
		private Vector3 m_CubeToCenter;

		public AdjustCameraPositionNodeInputParameters (Vector3 positionToMoveTowards, Vector3 cubeToCenter)
		{
			m_PositionToMoveTowards = positionToMoveTowards;
			m_CubeToCenter = cubeToCenter;
		}

		/// <summary>
		/// The first Vector3, the position to move towards.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			return GetInputParameters<T> (0);
		}

		/// <summary>
		/// Index 0 is the position to move towards and 1 the cube to centre on; any other index or
		/// type throws.
		/// </summary>
		public T GetInputParameters<T> (int index)
		{
			if (typeof(T) == typeof(Vector3) && index == 0) {
				return (T)(object)(m_PositionToMoveTowards);
			} else if (typeof(T) == typeof(Vector3) && index == 1) {
				return (T)(object)(m_CubeToCenter);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
