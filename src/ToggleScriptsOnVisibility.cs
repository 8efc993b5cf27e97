using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches off the scripts of a machine's parts (the MonoBehaviours below this object) while the
/// camera is farther than the settings' upper distance, and on again once it comes nearer than the
/// lower one; the gap between the two keeps them from flickering. Past the settings' activity
/// distance nothing is switched.
/// </summary>
internal sealed class ToggleScriptsOnVisibility : MonoBehaviour
{
	private ScriptsOnVisibilitySettings _settings;

	private readonly List<MonoBehaviour> _scripts = new List<MonoBehaviour>();

	public bool scriptsActive { get; private set; }

	public void InitialiseScriptsOnVisibilitySettings(ScriptsOnVisibilitySettings settings)
	{
		_settings = settings;
		scriptsActive = true;
		_scripts.Clear();
		foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
		{
			if (script.gameObject != gameObject)
			{
				_scripts.Add(script);
			}
		}
	}

	private void Update()
	{
		Camera camera = Camera.main;
		if (_settings == null || camera == null)
		{
			return;
		}
		float distance = Vector3.Distance(camera.transform.position, transform.position);
		if (distance > _settings.maxCameraActivityDistance)
		{
			return;
		}
		if (scriptsActive && distance > _settings.cameraUpperInactivityDistance)
		{
			SetScriptsActive(false);
		}
		else if (!scriptsActive && distance < _settings.cameraLowerInactivityDistance)
		{
			SetScriptsActive(true);
		}
	}

	private void SetScriptsActive(bool active)
	{
		scriptsActive = active;
		for (int i = 0; i < _scripts.Count; i++)
		{
			if (_scripts[i] != null)
			{
				_scripts[i].enabled = active;
			}
		}
	}
}
