using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Lowers the render quality of a machine (its renderers stop casting shadows) while too little of
/// it touches the camera's viewport, and raises it again once enough of it comes back. The two
/// tolerances of the settings keep it from flickering at the edge; past the settings' distance
/// from the camera nothing is switched.
/// </summary>
internal sealed class ToggleOptimizationsOnVisibility : MonoBehaviour
{
	private OptimizationsOnVisibilitySettings _settings;

	private Renderer[] _renderers;

	private ShadowCastingMode[] _shadowModes;

	public bool optimised { get; private set; }

	public void InitialiseOptimizationsOnVisibilitySettings(OptimizationsOnVisibilitySettings settings)
	{
		_settings = settings;
		_renderers = GetComponentsInChildren<Renderer>();
		_shadowModes = new ShadowCastingMode[_renderers.Length];
		for (int i = 0; i < _renderers.Length; i++)
		{
			_shadowModes[i] = _renderers[i].shadowCastingMode;
		}
	}

	private void Update()
	{
		Camera camera = Camera.main;
		if (_settings == null || camera == null || _renderers.Length == 0)
		{
			return;
		}
		if (Vector3.Distance(camera.transform.position, transform.position) > _settings.maxCameraActivityDistance)
		{
			return;
		}
		float inViewport = ViewportRatio(camera);
		if (!optimised && inViewport < _settings.loseViewportTolerance)
		{
			SetOptimised(true);
		}
		else if (optimised && inViewport >= _settings.findViewportTolerance)
		{
			SetOptimised(false);
		}
	}

	/// <summary>
	/// The share of the renderers' bounds corners, 8 a renderer, that lie in front of the camera and
	/// inside its viewport.
	/// </summary>
	private float ViewportRatio(Camera camera)
	{
		int inside = 0;
		for (int i = 0; i < _renderers.Length; i++)
		{
			Bounds bounds = _renderers[i].bounds;
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 offset = new Vector3((corner & 1) == 0 ? -1f : 1f, (corner & 2) == 0 ? -1f : 1f, (corner & 4) == 0 ? -1f : 1f);
				Vector3 point = camera.WorldToViewportPoint(bounds.center + Vector3.Scale(bounds.extents, offset));
				if (point.z > 0f && point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f)
				{
					inside++;
				}
			}
		}
		return inside / (8f * _renderers.Length);
	}

	private void SetOptimised(bool value)
	{
		optimised = value;
		for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].shadowCastingMode = value ? ShadowCastingMode.Off : _shadowModes[i];
			}
		}
	}
}
