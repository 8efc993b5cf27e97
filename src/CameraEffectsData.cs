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

	public GameObject __nadf2a6044ac6d054970b330c() { return effectObject; }
	public Vignette __n8586a804ba3009920e791dd5() { return vignette; }

	public float __n5de6a45a7b5ba5e89009c600() { return blinkFadeInDuration; }
	public float __n9b97d0b70e97921998c9e06e() { return blinkFadeOutDuration; }

	public float __n946abb2a05957eeb0a2a9758() { return vignetteRestingIntensity; }
	public float __n5bc6e18d35732dd6840d1910() { return vignettePeakIntensity; }
	public float __n2f5194b63ff3af9399f60fba() { return vignetteFadeInDuration; }
	public float __n729d8addb54ada13e0d6d96c() { return vignetteFadeOutDuration; }

	public float __n9f068b975ef19956ecf27a32() { return aberrationResting; }
	public float __n77618d83a58777cfea08645e() { return aberrationPeak; }
	public float __nb93c0454c467767a601b34c0() { return aberrationFadeInDuration; }
	public float __na99cab7e059989b9f11787ee() { return aberrationFadeOutDuration; }
}
