/*
 * Enables the MirrorReflection3 component and applies the on material at quality level 3 and
 * above. Below 3 it disables the reflection and applies the off material. Update reapplies this
 * only when the quality level changes.
 */
using UnityEngine;

internal sealed class MirrorQualitySetter : MonoBehaviour
{
	public bool[] qualityLevelSettings;

	public Material on;

	public Material off;

	private int _currentQuality;

	private void Awake()
	{
		UpdateSettings();
	}

	private void Update()
	{
		if (_currentQuality == QualitySettings.GetQualityLevel())
		{
			return;
		}
		UpdateSettings();
	}

	private void UpdateSettings()
	{
		_currentQuality = QualitySettings.GetQualityLevel();
		MirrorReflection3 component = GetComponent<MirrorReflection3>();
		// For example, level 2 gives reflection disabled and the off material, while level 3 gives
		// reflection enabled and the on material.
		if (_currentQuality < 3)
		{
			component.enabled = false;
		}
		else
		{
			component.enabled = true;
		}
		MeshRenderer component2 = GetComponent<MeshRenderer>();
		if (_currentQuality < 3)
		{
			component2.material = off;
		}
		else
		{
			component2.material = on;
		}
	}
}
