using UnityEngine;

/// <summary>
/// The camera effects that a teleport plays: a blink drawn by a renderer, a vignette and a
/// chromatic aberration. Each fades from its resting value to its peak as the teleport starts and
/// back as it ends, over the durations set here; the timers count the time spent in each fade. It
/// holds the camera's stun effect settings too: whether its effects' scripts run, and its sound.
/// </summary>
public sealed class CameraEffectsData : MonoBehaviour, IEffectsSettings
{
	/// <summary>
	/// The vignette and chromatic aberration image effect on the camera.
	/// </summary>
	public sealed class Vignette : MonoBehaviour
	{
		public float intensity;
		public float chromaticAberration;
	}

	public Renderer blinkCameraEffectRenderer;
	public GameObject effectObject;
	public Vignette vignette;

	public float blinkFadeInDuration = 0.5f;
	public float blinkFadeOutDuration = 0.5f;

	public float vignetteRestingIntensity;
	public float vignettePeakIntensity = 1f;
	public float vignetteFadeInDuration = 0.5f;
	public float vignetteFadeOutDuration = 0.5f;

	public float aberrationResting;
	public float aberrationPeak = 1f;
	public float aberrationFadeInDuration = 0.5f;
	public float aberrationFadeOutDuration = 0.5f;

	public float mainCameraEffectTimer;
	public float vignettingEffectTimer;
	public float aberrationEffectTimer;
	public GameObject stunSoundObject;
	public bool enableEffectsScripts { get; set; }
	public GameObject cameraStunSoundObject { get { return stunSoundObject; } }

	public GameObject GetEffectObject() { return effectObject; }
	public Vignette GetVignette() { return vignette; }

	public float GetFadeInTime() { return blinkFadeInDuration; }
	public float GetFadeOutTime() { return blinkFadeOutDuration; }

	public float GetVignetteRestingIntensity() { return vignetteRestingIntensity; }
	public float GetVignettePeakIntensity() { return vignettePeakIntensity; }
	public float GetVignetteFadeInDuration() { return vignetteFadeInDuration; }
	public float GetVignetteFadeOutDuration() { return vignetteFadeOutDuration; }

	public float GetAberrationResting() { return aberrationResting; }
	public float GetAberrationPeak() { return aberrationPeak; }
	public float GetAberrationFadeInDuration() { return aberrationFadeInDuration; }
	public float GetAberrationFadeOutDuration() { return aberrationFadeOutDuration; }
}
