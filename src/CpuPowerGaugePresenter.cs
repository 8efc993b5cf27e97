/*
 * Drives a HUD CPU power gauge from the remaining-changed events of the injected BrawlService.
 * Each new value restarts a DOTween tween that moves the displayed value toward it. Each tween
 * step then splits that value across a base slider and a megabot slider. Every update writes to
 * the gauge view, so SetGauge must be called before any change arrives or ResetCpuPower is called.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using Mothership.GUI;
using Svelto.Context;
using Svelto.IoC;

internal sealed class CpuPowerGaugePresenter : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal BrawlService CpuPowerModel
	{
		private get
		{
			return this.cpuPowerModel;
		}
		set
		{
			this.cpuPowerModel = value;
		}
	}

	[Inject]
	internal CubeCatalog CpuLimits
	{
		private get
		{
			return this.cpuLimits;
		}
		set
		{
			this.cpuLimits = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		// The sequence is created before subscribing, so the first change callback always finds
		// one to kill.
		this.tweenSequence = DOTween.Sequence();
		this.Subscribe();
	}

	public void ResetCpuPower()
	{
		this.OnCpuChanged(0U);
	}

	private void Subscribe()
	{
		this.CpuPowerModel.AddRemainingChangedListener(new Action<uint>(this.OnCpuChanged));
	}

	public void OnFrameworkDestroyed()
	{
		this.Unsubscribe();
	}

	private void Unsubscribe()
	{
		this.CpuPowerModel.RemoveRemainingChangedListener(new Action<uint>(this.OnCpuChanged));
	}

	internal void SetGauge(HUDCPUPowerGauge gauge)
	{
		this.gauge = gauge;
	}

	internal void SetPowerEnabled(bool reset)
	{
		if (reset)
		{
			this.Unsubscribe();
			this.OnCpuChanged(0U);
		}
		else
		{
			this.Subscribe();
		}
	}

	private void OnCpuChanged(uint cpu)
	{
		this.currentCpu = cpu;
		// Passing false stops the running tween without jumping it to its end. The new tween
		// therefore starts from whatever value is displayed now, read back through
		// GetDisplayedCpu.
		TweenExtensions.Kill(this.tweenSequence, false);
		this.tweenSequence = DOTween.Sequence();
		TweenSettingsExtensions.SetRecyclable<DG.Tweening.Sequence>(this.tweenSequence, false);
		TweenSettingsExtensions.Append(this.tweenSequence, DOTween.To(new DOGetter<float>(this.GetDisplayedCpu), new DOSetter<float>(this.SetDisplayedCpu), this.currentCpu, (float)this.gauge.tweenDuration));
		this.gauge.SetMegabotStyle(cpu > this.CpuPowerModel.BaseCapacity());
		this.gauge.SetCurrentCpuLabel(cpu.ToString(StringLookup.Lookup(1458707242)));
		this.gauge.SetCurrentCpuSliderInvalidState(this.currentCpu > this.CpuPowerModel.BonusCapacity());
	}

	private void SetDisplayedCpu(float value)
	{
		// Above base capacity the base slider stays full and only the megabot slider moves. At or
		// below it, the megabot slider is emptied.
		if (value > (float)this.CpuPowerModel.BaseCapacity())
		{
			this.gauge.CurrentCpuSliderValue = 1f;
			this.gauge.MegabotCurrentCpuSliderValue = this.GetSliderFraction(value);
		}
		else
		{
			this.gauge.CurrentCpuSliderValue = this.GetSliderFraction(value);
			this.gauge.MegabotCurrentCpuSliderValue = 0f;
		}
		this.displayedCpu = value;
	}

	/// <summary>
	/// Maps a value to 0..1 within its band. For base 100 and bonus 150, a value of 50 gives 0.5 on
	/// the base band, and 120 gives (120-100)/(150-100) = 0.4 on the megabot band.
	/// </summary>
	private float GetSliderFraction(float value)
	{
		if (value > (float)this.CpuPowerModel.BaseCapacity())
		{
			return (value - (float)this.CpuPowerModel.BaseCapacity()) / (float)(this.CpuPowerModel.BonusCapacity() - this.CpuPowerModel.BaseCapacity());
		}
		return value / (float)this.CpuPowerModel.BaseCapacity();
	}

	private float GetDisplayedCpu()
	{
		return this.displayedCpu;
	}

	private BrawlService cpuPowerModel;

	private CubeCatalog cpuLimits;

	private HUDCPUPowerGauge gauge;

	private uint currentCpu;

	private float displayedCpu;

	private DG.Tweening.Sequence tweenSequence;
}
