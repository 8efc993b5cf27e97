using System;
using UnityEngine;

/// <summary>
/// The view that previews the robot in the garage, with the settings of the camera that orbits it.
/// </summary>
internal sealed class CameraPreviewView : MonoBehaviour
{
	/// <summary>
	/// How the orbiting camera frames the robot: its field of view zoomed in and out, the distances
	/// it keeps from the robot, its tilt and its speeds.
	/// </summary>
	[Serializable]
	public struct CameraSettings
	{
		public float cameraFOVWhenZoomedIn;
		public float cameraFOVWhenZoomedOut;
		public float cameraOptimalMinFOV;
		public float cameraOptimalMaxFOV;
		public float cameraRobotOutsideLerpedDistance;
		public float cameraZoomInSpeedChangePt;
		public float cameraSpeed;
		public float cameraZoomSpeed;
		public float minTilt;
		public float maxTilt;
	}

	public CameraSettings cameraSettings;
}
