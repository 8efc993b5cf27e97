using System;
using UnityEngine;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the crate screen's FSM to show the hint popup of one cube of the crate: its index,
	/// whether it wears a padlock, and the object that the popup stands at.
	/// </summary>
	public class ShowPopupNodeCommandParameters : CommandParametersBase
	{
		private int m_CubeIndex;
		private bool m_HasPadlockOn;
		private GameObject m_CubeObject;

		public ShowPopupNodeCommandParameters (int cubeIndex, bool hasPadlockOn, GameObject cubeObject)
		{
			m_CubeIndex = cubeIndex;
			m_HasPadlockOn = hasPadlockOn;
			m_CubeObject = cubeObject;
		}

		/// <summary>
		/// The index, the padlock flag or the object by type; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(int)) {
				return (T)(object)m_CubeIndex;
			} else if (typeof(T) == typeof(bool)) {
				return (T)(object)m_HasPadlockOn;
			} else if (typeof(T) == typeof(GameObject)) {
				return (T)(object)m_CubeObject;
			}
			throw new Exception ("not implemented");
		}
	}
}
