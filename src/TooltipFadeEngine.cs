/*
 * Fades the tooltip alpha to 0 while the minimap's ping context is active and back to 1 otherwise.
 * Add and Remove track the two components, and Tick does nothing until both are present.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class TooltipFadeEngine : IEngine, ITickable, ITickableBase
{
	public TooltipFadeEngine()
	{
	}

	public Type[] AcceptedComponents()
	{
		return new Type[]
		{
			typeof(TooltipAlphaComponent),
			typeof(MinimapComponent)
		};
	}

	public void Add(IComponent component)
	{
		if (component is TooltipAlphaComponent)
		{
			this.tooltipAlpha = (component as TooltipAlphaComponent);
			// isReady is true only while both the alpha and minimap components are present.
			this.isReady = (this.minimap != null);
		}
		else if (component is MinimapComponent)
		{
			this.minimap = (component as MinimapComponent);
			this.isReady = (this.tooltipAlpha != null);
		}
	}

	public void Remove(IComponent component)
	{
		if (component is TooltipAlphaComponent)
		{
			this.tooltipAlpha = null;
		}
		else if (component is MinimapComponent)
		{
			this.minimap = null;
		}
		// Recomputed from both fields, so removing either component stops ticking.
		this.isReady = (this.tooltipAlpha != null && this.minimap != null);
	}

	public void Tick(float deltaSec)
	{
		if (!this.isReady)
		{
			return;
		}
		float num;
		if (this.minimap.GetIsPingContextActive())
		{
			num = 0f;
		}
		else
		{
			num = 1f;
		}
		float currentAlpha = this.tooltipAlpha.GetCurrentAlpha();
		if (currentAlpha != num)
		{
			// Mathf.Lerp clamps its factor to [0, 1]. With fade speed 2 and 0.1 s frames, fading
			// from 1 to 0, alpha stays 1, then becomes 0.8, then 0.48, and it lands exactly on the
			// target once progress reaches 1.
			this.tooltipAlpha.SetCurrentAlpha(Mathf.Lerp(currentAlpha, num, this.fadeProgress));
			// Progress advances by Time.deltaTime, not by the deltaSec argument.
			this.fadeProgress += Time.deltaTime * this.tooltipAlpha.GetFadeAwaySpeed();
		}
		else
		{
			// Reset once the target is reached so the next fade starts from zero.
			this.fadeProgress = 0f;
		}
	}

	private TooltipAlphaComponent tooltipAlpha;

	private MinimapComponent minimap;

	private float fadeProgress;

	private bool isReady;
}
