/*
 * Shows a respawn countdown on the HUD view, which must be set through SetHudView before events
 * arrive. A progress event for the local player starts Countdown on one reused task routine. Each
 * frame updates a fill sprite; each new whole second updates a minutes-and-seconds label and plays
 * a sound. At the end Countdown raises count-changed, which this class also receives, stopping the
 * routine. A camera state change stops and hides the countdown and blocks later ones.
 */
using System;
using System.Collections;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class WaitTimeHudController : IInitialize, IWaitForFrameworkDestruction
{
	private PlayerEventHub m_targetEventSource;

	private TargetLockTracker m_targetRules;

	private CameraController m_stateSource;

	private HUDWaitTimeView m_hudView;

	private ITaskRoutine m_countdownRoutine;

	private bool m_stopped;

	public WaitTimeHudController()
	{
	}

	[Inject]
	internal PlayerEventHub TargetEventSource
	{
		private get
		{
			return this.m_targetEventSource;
		}
		set
		{
			this.m_targetEventSource = value;
		}
	}

	[Inject]
	internal TargetLockTracker TargetRules
	{
		private get
		{
			return this.m_targetRules;
		}
		set
		{
			this.m_targetRules = value;
		}
	}

	[Inject]
	internal CameraController StateSource
	{
		private get
		{
			return this.m_stateSource;
		}
		set
		{
			this.m_stateSource = value;
		}
	}

	internal HUDWaitTimeView GetHudView()
	{
		return this.m_hudView;
	}

	internal void SetHudView(HUDWaitTimeView hudView)
	{
		this.m_hudView = hudView;
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.TargetEventSource.AddProgressChanged(new Action<int, int>(this.OnCountdownRequested));
		this.TargetEventSource.AddCompleted(new Action<LoadRequest>(this.OnCompleted));
		this.TargetEventSource.AddCountChanged(new Action<int>(this.OnCountChanged));
		this.StateSource.ncz(new Action<bool>(this.OnStateChanged));
		// One routine is reused; each new request replaces its enumerator and restarts it.
		this.m_countdownRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();
	}

	public void OnFrameworkDestroyed()
	{
		this.TargetEventSource.RemoveProgressChanged(new Action<int, int>(this.OnCountdownRequested));
		this.TargetEventSource.RemoveCompleted(new Action<LoadRequest>(this.OnCompleted));
		this.TargetEventSource.RemoveCountChanged(new Action<int>(this.OnCountChanged));
		this.StateSource.nda(new Action<bool>(this.OnStateChanged));
	}

	private void OnStateChanged(bool state)
	{
		if (this.m_countdownRoutine != null)
		{
			this.m_countdownRoutine.Stop();
		}
		this.GetHudView().gameObject.SetActive(false);
		// Nothing here resets this flag, so countdown requests after any state change are ignored.
		this.m_stopped = true;
	}

	private void OnCompleted(LoadRequest request)
	{
		if (this.TargetRules.IsLocalTarget(TargetType.Player, request.Id))
		{
			this.GetHudView().gameObject.SetActive(false);
		}
	}

	private void OnCountdownRequested(int targetId, int duration)
	{
		if (this.TargetRules.IsLocalTarget(TargetType.Player, targetId) && !this.m_stopped)
		{
			// The lambda captures duration, so each start runs a fresh Countdown with that value.
			this.m_countdownRoutine.SetEnumeratorProvider(() => this.Countdown(duration)).Start(null, null);
		}
	}

	private IEnumerator Countdown(int duration)
	{
		this.GetHudView().gameObject.SetActive(true);
		float remaining = duration;
		// One above the first value the loop can compute, so the first frame always sets the label
		// and plays the sound.
		int displayedSeconds = duration + 1;
		while (remaining > 0f)
		{
			remaining -= Time.deltaTime;
			// Rounds up: remaining 89.98 shows 90, formatted as 1 and 30, and 0.2 shows 1 until
			// the loop ends.
			int seconds = (int)remaining + 1;
			if (seconds != displayedSeconds)
			{
				string label = string.Format(StringLookup.Lookup(1458817937), seconds / 60, seconds % 60);
				this.GetHudView().UpdateLabel(label);
				this.GetHudView().PlaySound();
				displayedSeconds = seconds;
			}
			// Fill goes from near 1 down to 0. A duration of 0 or less skips the loop, so there is
			// no division by zero.
			this.GetHudView().UpdateSprite(remaining / duration);
			yield return null;
		}
		this.GetHudView().UpdateLabel(StringLookup.Lookup(1458817924));
		this.GetHudView().UpdateSprite(0f);
		// The wait is over: the respawn is ready for the local player.
		this.TargetEventSource.RaiseCountChanged(this.TargetRules.GetLocalTargetId());
	}

	private void OnCountChanged(int count)
	{
		// Also runs right after Countdown finishes, since this class listens to the event that
		// Countdown raises; the label is set again and the sprite animates to 0.
		if (this.m_countdownRoutine != null)
		{
			this.m_countdownRoutine.Stop();
			this.GetHudView().UpdateLabel(StringLookup.Lookup(1458817924));
			this.GetHudView().AnimateSprite(0f);
		}
	}
}
