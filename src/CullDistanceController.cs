/*
 * Pushes the main camera's per-layer cull distances for two layers out to the far clip plane, and
 * can later put the saved values back. ApplyFarCullDistance records the original values before it
 * overwrites them, and RestoreCullDistances depends on that record.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class CullDistanceController
{
	private bool _originalsSaved;

	private readonly Dictionary<int, float> _originalDistances = new Dictionary<int, float>();

	public CullDistanceController()
	{
	}

	public void ApplyFarCullDistance()
	{
		Camera main = Camera.main;
		float[] array = main.layerCullDistances;
		// The originals are saved on the first apply only, so repeated applies keep the values
		// from before any change instead of the far clip value.
		if (!_originalsSaved)
		{
			_originalDistances[PhysicsLayers.LayerIndex03] = array[PhysicsLayers.LayerIndex03];
			_originalDistances[PhysicsLayers.LayerIndex05] = array[PhysicsLayers.LayerIndex05];
			_originalsSaved = true;
		}
		float farClipPlane = main.farClipPlane;
		array[PhysicsLayers.LayerIndex03] = farClipPlane;
		array[PhysicsLayers.LayerIndex05] = farClipPlane;
		// The edited array is assigned back so that the camera uses the new distances.
		main.layerCullDistances = array;
	}

	public void RestoreCullDistances()
	{
		// Before any apply there is nothing saved, so this call does nothing.
		if (_originalsSaved)
		{
			Camera main = Camera.main;
			float[] array = main.layerCullDistances;
			array[PhysicsLayers.LayerIndex03] = _originalDistances[PhysicsLayers.LayerIndex03];
			array[PhysicsLayers.LayerIndex05] = _originalDistances[PhysicsLayers.LayerIndex05];
			main.layerCullDistances = array;
		}
	}
}
