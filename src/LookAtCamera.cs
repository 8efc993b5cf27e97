/*
 * Turns the object toward the deepest perspective camera found at Start, optionally turned 180
 * degrees around Y, and optionally kept to yaw only.
 */
using UnityEngine;

sealed class LookAtCamera : MonoBehaviour
{
	public bool flipAroundYAxis = true;
	public bool lockY = false;
	Transform CameraT;
	Transform T;

	void Start()
	{
		float depth = 0f;
		foreach (var c in Camera.allCameras)
		{
			if (!c.orthographic)
			{
				// The first perspective camera is always taken, and later ones replace it only
				// when their depth is greater.
				if (CameraT == null || c.depth > depth)
				{
					CameraT = c.transform;
					depth = c.depth;
				}
			}
		}
		T = transform;
	}

	void Update()
	{
		T.LookAt(CameraT);

		if (flipAroundYAxis)
		{
			//reverse the forward direction of the iLookAt to face the camera
			T.rotation = Quaternion.Euler(0f, 180f, 0f) * T.rotation;
		}

		if (lockY)
		{
			// Pitch and roll are cleared after any flip, so only the Y angle remains.
			T.rotation = Quaternion.Euler(0f, this.T.rotation.eulerAngles.y, 0f);
		}
	}
}
