/*
 * Drives a screen effect for teleports. It listens for teleport start and end on every
 * EntityNode6, and on each Tick while the effect is on it fades a blink material value, vignette
 * intensity and chromatic aberration toward their peaks during a teleport or back to rest
 * afterwards. Both teleport events feed one handler that copies settings.teleportActivated, resets
 * the three timers and switches the effect object on for a start. The camera effect data comes
 * from the single ExtraDataNode, which must be present before events or ticks use it.
 */
using System;
using UnityEngine;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Ticker.Legacy;

internal sealed class TeleportCameraEffectEngine : INodesEngine, ITickable, INodeEngine, IEngine, ITickableBase
{
	/// <summary>
	/// True from a teleport start until FadeOut finds all three values at rest; Tick does nothing
	/// while it is false.
	/// </summary>
	private bool effectActive;

	private bool teleportActive;

	private ExtraDataNode extraDataNode;

	public TeleportCameraEffectEngine()
	{
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(EntityNode6),
			typeof(ExtraDataNode)
		};
	}

	public void Add(INode node)
	{
		if (node is EntityNode6)
		{
			EntityNode6 entityNode = node as EntityNode6;
			entityNode.viewData.teleportStarted.subscribers += OnTeleportStateChanged;
			entityNode.viewData.teleportEnded.subscribers += OnTeleportStateChanged;
		}
		else
		{
			if (node is ExtraDataNode)
			{
				extraDataNode = (node as ExtraDataNode);
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is EntityNode6)
		{
			EntityNode6 entityNode = node as EntityNode6;
			entityNode.viewData.teleportStarted.subscribers -= OnTeleportStateChanged;
			entityNode.viewData.teleportEnded.subscribers -= OnTeleportStateChanged;
		}
		else
		{
			if (node is ExtraDataNode)
			{
				extraDataNode = null;
			}
		}
	}

	public void Tick(float deltaTime)
	{
		if (effectActive)
		{
			CameraEffectsData effects = extraDataNode.CameraEffects;
			// Current values are read back from the material and vignette each frame, so each fade
			// decision follows what is actually applied.
			float blinkAmount = effects.blinkCameraEffectRenderer.material.GetFloat(StringLookup.Lookup(1458816982));
			float vignetteIntensity = effects.GetVignette().intensity;
			float aberration = effects.GetVignette().chromaticAberration;
			if (teleportActive)
			{
				FadeIn(effects, blinkAmount, vignetteIntensity, aberration);
			}
			else
			{
				FadeOut(effects, blinkAmount, vignetteIntensity, aberration);
			}
		}
	}

	private void FadeOut(CameraEffectsData effects, float blinkAmount, float vignetteIntensity, float aberration)
	{
		if (blinkAmount > 0f)
		{
			// Mathf.Lerp clamps its factor, so once the timer passes the fade time the value holds
			// at its end point; e.g. a 0.5 s fade-out with the timer at 0.25 s sets 0.5.
			float value = Mathf.Lerp(1f, 0f, effects.mainCameraEffectTimer / effects.GetFadeOutTime());
			effects.blinkCameraEffectRenderer.material.SetFloat(StringLookup.Lookup(1458816982), value);
			// The timer advances by Time.deltaTime, not by the deltaTime passed to Tick.
			effects.mainCameraEffectTimer += Time.deltaTime;
		}

		if (vignetteIntensity > effects.GetVignetteRestingIntensity())
		{
			float value = Mathf.Lerp(effects.GetVignettePeakIntensity(), effects.GetVignetteRestingIntensity(), effects.vignettingEffectTimer / effects.GetVignetteFadeOutDuration());
			effects.GetVignette().intensity = value;
			effects.vignettingEffectTimer += Time.deltaTime;
		}

		if (aberration > effects.GetAberrationResting())
		{
			float value = Mathf.Lerp(effects.GetAberrationPeak(), effects.GetAberrationResting(), effects.aberrationEffectTimer / effects.GetAberrationFadeOutDuration());
			effects.GetVignette().chromaticAberration = value;
			effects.aberrationEffectTimer += Time.deltaTime;
		}

		// This check uses values read before this frame's updates, so the object is switched off
		// on the frame after all three reach rest.
		if (blinkAmount <= 0f && vignetteIntensity <= effects.GetVignetteRestingIntensity() && aberration <= effects.GetAberrationResting())
		{
			effectActive = false;
			effects.GetEffectObject().SetActive(false);
		}
	}

	private static void FadeIn(CameraEffectsData effects, float blinkAmount, float vignetteIntensity, float aberration)
	{
		if (blinkAmount < 1f)
		{
			float value = Mathf.Lerp(0f, 1f, effects.mainCameraEffectTimer / effects.GetFadeInTime());
			effects.blinkCameraEffectRenderer.material.SetFloat(StringLookup.Lookup(1458816982), value);
			effects.mainCameraEffectTimer += Time.deltaTime;
		}

		if (vignetteIntensity < effects.GetVignettePeakIntensity())
		{
			float value = Mathf.Lerp(effects.GetVignetteRestingIntensity(), effects.GetVignettePeakIntensity(), effects.vignettingEffectTimer / effects.GetVignetteFadeInDuration());
			effects.GetVignette().intensity = value;
			effects.vignettingEffectTimer += Time.deltaTime;
		}

		if (aberration < effects.GetAberrationPeak())
		{
			float value = Mathf.Lerp(effects.GetAberrationResting(), effects.GetAberrationPeak(), effects.aberrationEffectTimer / effects.GetAberrationFadeInDuration());
			effects.GetVignette().chromaticAberration = value;
			effects.aberrationEffectTimer += Time.deltaTime;
		}
	}

	private void OnTeleportStateChanged(ArenaSettings settings, int entityId)
	{
		CameraEffectsData effects = extraDataNode.CameraEffects;
		teleportActive = settings.teleportActivated;
		if (teleportActive)
		{
			effectActive = true;
			effects.GetEffectObject().SetActive(settings.teleportActivated);
		}

		// Timers restart on both start and end, so each fade begins at its start point; an end
		// event leaves effectActive on so Tick can fade back out.
		effects.mainCameraEffectTimer = 0f;
		effects.aberrationEffectTimer = 0f;
		effects.vignettingEffectTimer = 0f;
	}
}
