/*
 * Stores and applies three float settings kept under the PlayerPrefs keys "HueShift",
 * "BrightnessShift" and "SaturationShift". Each one is pushed into the Fabric EventManager as a
 * global parameter with the same name. Constructing the class loads the stored values and applies
 * them at once. SaveVolumes only persists the values, so a caller must call ApplyVolumes as well
 * for a change to take effect.
 */
using Fabric;
using UnityEngine;

internal sealed class AudioVolumeSettings
{
	public AudioVolumeSettings()
	{
		// A missing key falls back to its default (0.2, 1 or 0.6), so a first run still applies a
		// full set of values.
		this.ApplyVolumes(this.LoadMasterVolume(), this.LoadMusicVolume(), this.LoadSfxVolume());
	}

	public void ApplyVolumes(float masterVolume, float musicVolume, float sfxVolume)
	{
		this.ApplyMasterVolume(masterVolume);
		this.ApplyMusicVolume(musicVolume);
		this.ApplySfxVolume(sfxVolume);
	}

	public void ApplyMasterVolume(float volume)
	{
		EventManager.Instance.SetGlobalParameter("HueShift", volume);
	}

	public void ApplyMusicVolume(float volume)
	{
		EventManager.Instance.SetGlobalParameter("BrightnessShift", volume);
	}

	public void ApplySfxVolume(float volume)
	{
		EventManager.Instance.SetGlobalParameter("SaturationShift", volume);
	}

	public float LoadMasterVolume()
	{
		if (PlayerPrefs.HasKey("HueShift"))
		{
			return PlayerPrefs.GetFloat("HueShift");
		}
		// Used only when the key has never been saved.
		return 0.2f;
	}

	public float LoadMusicVolume()
	{
		if (PlayerPrefs.HasKey("BrightnessShift"))
		{
			return PlayerPrefs.GetFloat("BrightnessShift");
		}
		return 1f;
	}

	public float LoadSfxVolume()
	{
		if (PlayerPrefs.HasKey("SaturationShift"))
		{
			return PlayerPrefs.GetFloat("SaturationShift");
		}
		return 0.6f;
	}

	public void SaveVolumes(float masterVolume, float musicVolume, float sfxVolume)
	{
		PlayerPrefs.SetFloat("HueShift", masterVolume);
		PlayerPrefs.SetFloat("BrightnessShift", musicVolume);
		PlayerPrefs.SetFloat("SaturationShift", sfxVolume);
		// Save flushes the values to disk; nothing is sent to the EventManager here.
		PlayerPrefs.Save();
	}
}
