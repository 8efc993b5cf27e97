using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to set where one cube type may be placed: the locations, the
	/// orientation allowed at each, the cube ID as a hex string, and whether any placement counts.
	/// </summary>
	public class SetupValidCubeLocationsListInputParameters : CommandParametersBase
	{
		private List<ValidCubeLocationOrientations> m_Orientations;
		private List<Vector3> m_Locations;
		private string m_HexCubeID;
		private bool m_AnyAllowed;

		public SetupValidCubeLocationsListInputParameters (List<ValidCubeLocationOrientations> orientations, List<Vector3> locations, string hexCubeID, bool anyAllowed)
		{
			m_Orientations = orientations;
			m_Locations = locations;
			m_HexCubeID = hexCubeID;
			m_AnyAllowed = anyAllowed;
		}

		/// <summary>
		/// The orientations, the locations, the hex ID or the any flag by type; any other type
		/// throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(List<ValidCubeLocationOrientations>)) {
				return (T)(object)(m_Orientations);
			} else if (typeof(T) == typeof(List<Vector3>)) {
				return (T)(object)(m_Locations);
			} else if (typeof(T) == typeof(string)) {
				return (T)(object)(m_HexCubeID);
			} else if (typeof(T) == typeof(bool)) {
				return (T)(object)(m_AnyAllowed);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
