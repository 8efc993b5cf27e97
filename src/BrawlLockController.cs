/*
 * Controls whether the brawl button shows as locked or unlocked, and launches the brawl from
 * loaded details. SetupRoutine builds the details provider, binds it to the button and subscribes
 * to unlock results and language changes. It then runs OnSelectBrawlCoroutine, which waits for
 * stats and loads details. Each outcome ends in UpdateLockState or a retry dialog. BindButton must
 * run before SetupRoutine and before any chassis-point event, because both paths use
 * selectBrawlButton.
 */
using System;
using System.Collections;
using Mothership.GUI;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Drives the brawl button's locked and unlocked visuals from the robot's CPU, the locked flag and
/// loaded brawl details, and starts the mode from those details.
/// </summary>
internal sealed class BrawlLockController : IWaitForFrameworkDestruction, IInitialize
{
	/// <summary>
	/// Set only by BindButton; every visual change below goes through this button's child objects
	/// and collider.
	/// </summary>
	private BrawlButton selectBrawlButton;

	/// <summary>
	/// Created in SetupRoutine, so LaunchGameMode and OnDetailsLoaded need that routine to have
	/// started first.
	/// </summary>
	private BrawlDetailsProvider brawlDetails;

	private EventDispatcher4 eventDispatcher;

	/// <summary>
	/// Comes from details slot 0 on load, or is forced true by a true unlock result;
	/// UpdateLockState ORs it with the CPU test.
	/// </summary>
	private bool isLocked;

	IEnumerator OnSelectBrawlCoroutine()
	{
		// This loading overlay is closed by whichever callback runs, OnDetailsLoaded or
		// OnDetailsLoadFailed, using the same lookup key.
		this.ProgressTracker.Show(StringLookup.Lookup(1458712380), false);
		yield return this.BrawlService.WaitForStatsRoutine();
		yield return this.brawlDetails.LoadDetailsRoutine(this.OnDetailsLoaded, this.OnDetailsLoadFailed);
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController ProgressTracker { private get; set; }

	[Inject]
	internal GuiScreenService Navigator { private get; set; }

	[Inject]
	internal IContainer Container { private get; set; }

	[Inject]
	internal ClanMessageSource DataService { private get; set; }

	[Inject]
	internal GameModeController ClanService { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	[Inject]
	internal BrawlBinder BrawlBinder { private get; set; }

	[Inject]
	private BrawlService BrawlService { get; set; }

	[Inject]
	private CubeTypeEvents CubeTypeEvents { get; set; }

	public void BindButton(BrawlButton selectBrawlButton)
	{
		this.selectBrawlButton = selectBrawlButton;
		// Starts locked with the normal lock message: state true and isOverCpuLimit false, so the
		// collider stays disabled until details arrive.
		this.UpdateLockState(true, false);
	}

	public IEnumerator SetupRoutine()
	{
		this.brawlDetails = new BrawlDetailsProvider(this.RequestFactory);
		this.BrawlBinder.Bind(this.selectBrawlButton, this.brawlDetails);
		this.brawlDetails.SetPlaceholderImage(this.selectBrawlButton.fallbackBrawlImage);
		this.brawlDetails.RequestRefresh();
		this.eventDispatcher = this.DataService.GetRecord();
		this.eventDispatcher.Subscribe<UnlockCompletedSignal, bool>(new Action<bool>(this.OnUnlockCompleted), null);
		// OnFrameworkDestroyed removes an equal delegate; Delegate.Remove matches by target and
		// method, so a fresh instance there still unhooks this one.
		Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Combine(Localization.onLocalize, new Localization.OnLocalizeNotification(this.OnLocalisationChanged));
		// Yielding the coroutine makes SetupRoutine finish only after the details load or fail.
		yield return this.OnSelectBrawlCoroutine();
	}

	public void OnDependenciesInjected()
	{
		// The chassis-point value is ignored; the lock is recomputed only while the button is
		// active in the hierarchy.
		this.CubeTypeEvents.RegisterObserver(delegate(uint newChassisPoints)
		{
			if (this.selectBrawlButton.gameObject.activeInHierarchy)
			{
				this.UpdateLockState();
			}
		});
	}

	public void OnFrameworkDestroyed()
	{
		Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Remove(Localization.onLocalize, new Localization.OnLocalizeNotification(this.OnLocalisationChanged));
	}

	private void OnLocalisationChanged()
	{
		this.selectBrawlButton.signalChain.DeepBroadcast<GenericComponentMessage>(new GenericComponentMessage(MessageType.RefreshData, "SelectBrawlButtonRoot", string.Empty));
	}

	private void OnUnlockCompleted(bool result)
	{
		this.brawlDetails.RequestRefresh();
		// True marks the brawl locked at once; false reruns the whole
		// check and load instead.
		if (result)
		{
			this.isLocked = true;
			this.UpdateLockState();
		}
		else
		{
			TaskRunner.Instance.Run(this.OnSelectBrawlCoroutine());
		}
	}

	private void OnDetailsLoaded()
	{
		this.ProgressTracker.Hide(StringLookup.Lookup(1458712380));
		// Slot 0 of the details holds the locked flag and slot 12 the bonus advice flag; the
		// advice is left untouched while the brawl is locked.
		this.isLocked = this.brawlDetails.GetData<bool>(0, 0);
		this.UpdateLockState();
		if (!this.isLocked)
		{
			bool showBonusAdvice = this.brawlDetails.GetData<bool>(12, 0);
			this.ShowBonusAdvice(showBonusAdvice);
		}
	}

	private void OnDetailsLoadFailed(ServiceBehaviour behaviour)
	{
		this.ProgressTracker.Hide(StringLookup.Lookup(1458712380));
		string errorTitle = "Brawl Error";
		string errorBody = "Error requesting brawl season state";
		string localisedString = Localization.Get("generic_retry", true);
		string localisedString2 = Localization.Get("generic_cancel", true);
		Action main = new Action(this.RetryUnlockCheck);
		// Retry reruns the whole stats-and-details coroutine; cancel calls an empty method, so the
		// button keeps its last state.
		ErrorReporter.pdg(new DialogOptions(errorTitle, errorBody, localisedString, localisedString2, main, new Action(BrawlLockController.OnUnlockCheckCancelled)), null, true);
	}

	private void UpdateLockState()
	{
		// Strictly greater: a robot exactly at the base CPU limit is not over it.
		bool isOverCpuLimit = this.BrawlService.RemainingCapacity() > this.BrawlService.BaseCapacity();
		// Either the locked flag or a CPU over the limit passes true as state; isOverCpuLimit only
		// chooses which lock message shows.
		this.UpdateLockState(this.isLocked || isOverCpuLimit, isOverCpuLimit);
	}

	private void UpdateLockState(bool state, bool isOverCpuLimit)
	{
		// The collider is enabled only when unlocked. Example: isLocked false and over the CPU
		// limit gives state true, the megabot message shows and clicks are disabled.
		this.selectBrawlButton.lockedGameObject.SetActive(state);
		this.selectBrawlButton.unlockedGameObject.SetActive(!state);
		this.selectBrawlButton.lockMessage.SetActive(!isOverCpuLimit);
		this.selectBrawlButton.lockMessageMegabot.SetActive(isOverCpuLimit);
		this.AnchorScreenIfNeeded(!state);
	}

	private void ShowBonusAdvice(bool state)
	{
		for (int i = 0; i < this.selectBrawlButton.bonusAdviceLabels.Length; i++)
		{
			this.selectBrawlButton.bonusAdviceLabels[i].SetActive(state);
		}
	}

	private void AnchorScreenIfNeeded(bool anchor)
	{
		this.selectBrawlButton.GetComponent<Collider>().enabled = anchor;
	}

	internal void Refresh()
	{
		this.UpdateLockState();
	}

	public void LaunchGameMode()
	{
		BrawlEntryFlowCommand command = this.CommandFactory.Build<BrawlEntryFlowCommand>();
		// Slot 11 of the loaded details supplies the game mode handed to the entry command.
		GameModeType gameMode = this.brawlDetails.GetData<GameModeType>(11, 0);
		command.WithGameMode(gameMode);
		command.Execute();
	}

	public void ShowBrawlDetails()
	{
		this.Navigator.ShowScreen(GuiScreens.BrawlDetails);
	}

	private void RetryUnlockCheck()
	{
		TaskRunner.Instance.Run(this.OnSelectBrawlCoroutine());
	}

	private static void OnUnlockCheckCancelled()
	{
	}
}
