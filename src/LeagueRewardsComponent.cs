/*
 * Drives the league rewards screen in phases that share the rewards, steps and stepIndex fields.
 * SetupRoutine, a coroutine, fetches a RenderStateKey through IStatsRequest3 under a loading
 * indicator; on failure it sets rewards to null and stops, and on success it sends an
 * IPhotonRequest and only logs if that fails. ShowLeagueResult, when rewards exist and are
 * enabled, turns the FirstId/ThirdId and SecondId/FourthId comparisons into an ordered list of
 * animation steps, opens the screen and reports league changes. GetSyncState starts playback,
 * where each step's completion callback starts the next, and IsOwner plays an exit animation whose
 * end hides the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Achievements;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Tasks.Unity;
using UnityEngine;

internal sealed partial class LeagueRewardsComponent : IHudState, Svelto.ES.Legacy.IComponent
{
	[InjectAttribute]
	public ScreenNavigator ScreenService
	{
		private get
		{
			return this.screenService;
		}
		set
		{
			this.screenService = value;
		}
	}

	[InjectAttribute]
	public IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return this.serviceRequestFactory;
		}
		set
		{
			this.serviceRequestFactory = value;
		}
	}

	[InjectAttribute]
	internal LoadingScreenController LoadingIndicator
	{
		private get
		{
			return this.loadingIndicator;
		}
		set
		{
			this.loadingIndicator = value;
		}
	}

	[InjectAttribute]
	internal IAchievementManager AchievementManager
	{
		private get
		{
			return this.achievementManager;
		}
		set
		{
			this.achievementManager = value;
		}
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.LeagueRewardsScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.AnyKeyClear;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public void SetOwner(bool value)
	{
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.axjs;
	}

	/// <summary>
	/// RewardsScreen must be set here before BeginPlayback or IsOwner use it; IsSynced alone
	/// tolerates it being null.
	/// </summary>
	public void SetRewardsScreen(LeagueRewardsScreen a)
	{
		this.RewardsScreen = a;
	}

	public IEnumerator SetupRoutine()
	{
		this.LoadingIndicator.Show(StringLookup.Lookup(1458718416), false);
		IStatsRequest3 request = this.ServiceRequestFactory.Create<IStatsRequest3>();
		// The TaskService wraps the request so TaskWaitSequence can yield until it finishes; its
		// two callbacks show and hide the same loading indicator.
		TaskService<RenderStateKey> getLeagueRewardsService = new TaskService<RenderStateKey>(request);
		yield return new TaskWaitSequence(getLeagueRewardsService, delegate
		{
			this.LoadingIndicator.Show(StringLookup.Lookup(1458718416), false);
		}, delegate
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458718416));
		}).GetEnumerator();
		// On failure rewards becomes null, which later makes ShowLeagueResult return without
		// building steps, and the second request is never sent.
		if (getLeagueRewardsService.succeeded)
		{
			this.rewards = getLeagueRewardsService.result;
		}
		else
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458718416));
			this.rewards = null;
			yield break;
		}
		IPhotonRequest answerRequest = this.ServiceRequestFactory.Create<IPhotonRequest>();
		TaskService answerService = new TaskService((IAnswerOnComplete)answerRequest);
		yield return new TaskWaitSequence(answerService, delegate
		{
			this.LoadingIndicator.Show(StringLookup.Lookup(1458718416), false);
		}, delegate
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458718416));
		}).GetEnumerator();
		// The indicator is hidden here however the second request ended; a failure is only logged,
		// and the rewards already fetched are kept.
		this.LoadingIndicator.Hide(StringLookup.Lookup(1458718416));
		if (!answerService.succeeded)
		{
			Utility.Console.LogError(StringLookup.Lookup(1458718266));
		}
		yield break;
	}

	public void ShowLeagueResult()
	{
		// Steps are only built when this guard passes, and BeginPlayback indexes steps[0], so
		// playback depends on this call having run.
		if (this.rewards == null || !this.rewards.IsEnabled)
		{
			return;
		}
		this.BuildAnimationSteps();
		this.ScreenService.ShowScreen(GuiScreens.LeagueRewardsScreen);
		// A rise in either id pair counts as reached even if the other pair fell; a fall counts as
		// dropped only when neither pair rose, and equal pairs send nothing. The achievement uses
		// ThirdId alone.
		if (this.rewards.ThirdId > this.rewards.FirstId || this.rewards.FourthId > this.rewards.SecondId)
		{
			AnalyticsEvents.SendLeagueStarsChange(DeltaDNAEventName.leagueStarsReached, this.rewards.ThirdId, this.rewards.FourthId);
			this.AchievementManager.ReachedLeague(this.rewards.ThirdId);
		}
		else if (this.rewards.ThirdId < this.rewards.FirstId || this.rewards.FourthId < this.rewards.SecondId)
		{
			AnalyticsEvents.SendLeagueStarsChange(DeltaDNAEventName.leagueStarsDropped, this.rewards.ThirdId, this.rewards.FourthId);
		}
	}

	public ScreenResult GetSyncState()
	{
		this.BeginPlayback();
		return ScreenResult.atwn;
	}

	public bool IsOwner()
	{
		// Chooses a Good, Bad or Normal exit by comparing ThirdId with FirstId only; the star ids
		// play no part. It always returns false, and the screen is hidden later by OnExitFinished.
		if (this.rewards.ThirdId > this.rewards.FirstId)
		{
			this.RewardsScreen.PlayExitAnimation(LeagueRewardsScreen.ScreenAnimationType.Good, new Action(this.OnExitFinished));
		}
		else if (this.rewards.ThirdId < this.rewards.FirstId)
		{
			this.RewardsScreen.PlayExitAnimation(LeagueRewardsScreen.ScreenAnimationType.Bad, new Action(this.OnExitFinished));
		}
		else
		{
			this.RewardsScreen.PlayExitAnimation(LeagueRewardsScreen.ScreenAnimationType.Normal, new Action(this.OnExitFinished));
		}
		return false;
	}

	public bool IsSynced()
	{
		return this.RewardsScreen != null && this.RewardsScreen.IsActive();
	}

	private void BuildAnimationSteps()
	{
		// The list is rebuilt from scratch on each call, so an earlier playback's steps are
		// discarded.
		this.steps = new List<LeagueRewardsComponent.AnimationStep>();
		// The reveal index is later cast to LeagueRewardsScreen.ScreenAnimationType in PlayStep: 0
		// when ThirdId exceeds FirstId, 1 when it is lower, 2 when they are equal.
		if (this.rewards.ThirdId > this.rewards.FirstId)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.LeagueReveal,
				index = 0
			});
		}
		else if (this.rewards.ThirdId < this.rewards.FirstId)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.LeagueReveal,
				index = 1
			});
		}
		else
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.LeagueReveal,
				index = 2
			});
		}
		// PreviousLeague steps use FirstId as their index and LeagueUpIn steps use ThirdId; at
		// most one of the two following pairs is added, and none when the ids are equal.
		this.steps.Add(new LeagueRewardsComponent.AnimationStep
		{
			kind = LeagueRewardsComponent.AnimationStepKind.PreviousLeagueIn,
			index = (int)this.rewards.FirstId
		});
		if (this.rewards.ThirdId > this.rewards.FirstId)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.PreviousLeagueGood,
				index = (int)this.rewards.FirstId
			});
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.LeagueUpInGood,
				index = (int)this.rewards.ThirdId
			});
		}
		if (this.rewards.ThirdId < this.rewards.FirstId)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.PreviousLeagueBad,
				index = (int)this.rewards.FirstId
			});
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.LeagueUpInBad,
				index = (int)this.rewards.ThirdId
			});
		}
		// num counts star-entry steps, num2 the awarded stars after them, and num3 the lost stars
		// played back down from num-1. When the ids differ, only FourthId stars enter; when they
		// are equal, SecondId stars enter and the gap to FourthId decides between awarded and
		// lost.
		int num = (int)this.rewards.SecondId;
		int num2 = 0;
		int num3 = 0;
		if (this.rewards.ThirdId != this.rewards.FirstId)
		{
			num = (int)this.rewards.FourthId;
		}
		else
		{
			if (this.rewards.FourthId > this.rewards.SecondId)
			{
				num2 = (int)(this.rewards.FourthId - this.rewards.SecondId);
			}
			if (this.rewards.FourthId < this.rewards.SecondId)
			{
				num3 = (int)(this.rewards.SecondId - this.rewards.FourthId);
			}
		}
		// Example with equal league ids: SecondId 2 and FourthId 4 give CurrentStarsIn 0,1 then
		// CurrentStarsOut 2,3; SecondId 4 and FourthId 1 give CurrentStarsIn 0 to 3 then
		// HighestStarsIn 3,2,1.
		for (int i = 0; i < num; i++)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.CurrentStarsIn,
				index = i
			});
		}
		for (int j = num; j < num + num2; j++)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.CurrentStarsOut,
				index = j
			});
		}
		// Counts down from num-1 for num3 steps; with num3 zero the condition k > num-1 fails at
		// once and nothing is added.
		for (int k = num - 1; k > num - num3 - 1; k--)
		{
			this.steps.Add(new LeagueRewardsComponent.AnimationStep
			{
				kind = LeagueRewardsComponent.AnimationStepKind.HighestStarsIn,
				index = k
			});
		}
	}

	public void BeginPlayback()
	{
		this.stepIndex = 0;
		this.RewardsScreen.HideEverything();
		// The screen receives the converted SecondWeight and its difference from the converted
		// FirstWeight; if pfc gives 120 and 150, it gets 150 and 30.
		int num = TransformUtility.pfc(this.rewards.FirstWeight);
		int num2 = TransformUtility.pfc(this.rewards.SecondWeight);
		int leagueCash = num2 - num;
		this.RewardsScreen.SetLeaguePointValues(num2, leagueCash);
		this.PlayStep(this.steps[0]);
	}

	/// <summary>
	/// Each case starts one screen animation and passes OnStepFinished as its completion callback,
	/// which is what makes the steps run one after another rather than together.
	/// </summary>
	private void PlayStep(LeagueRewardsComponent.AnimationStep a)
	{
		switch (a.kind)
		{
		case LeagueRewardsComponent.AnimationStepKind.LeagueReveal:
			this.RewardsScreen.PlayEntryAnimation((LeagueRewardsScreen.ScreenAnimationType)a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.PreviousLeagueIn:
			this.RewardsScreen.PlayAnimationPreviousLeagueIn(a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.PreviousLeagueGood:
			this.RewardsScreen.PlayAnimationPreviousLeagueOutGood(a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.PreviousLeagueBad:
			this.RewardsScreen.PlayAnimationPreviousLeagueOutBad(a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.LeagueUpInGood:
			this.RewardsScreen.PlayAnimationNextLeagueInGood(a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.LeagueUpInBad:
			this.RewardsScreen.PlayAnimationNextLeagueInBad(a.index, new Action(this.OnStepFinished));
			break;
		case LeagueRewardsComponent.AnimationStepKind.CurrentStarsIn:
			this.RewardsScreen.PlayStarAnimation(a.index, new Action(this.OnStepFinished), LeagueRewardStar.StarAnimationType.Enter);
			break;
		case LeagueRewardsComponent.AnimationStepKind.CurrentStarsOut:
			this.RewardsScreen.PlayStarAnimation(a.index, new Action(this.OnStepFinished), LeagueRewardStar.StarAnimationType.Awarded);
			break;
		case LeagueRewardsComponent.AnimationStepKind.HighestStarsIn:
			this.RewardsScreen.PlayStarAnimation(a.index, new Action(this.OnStepFinished), LeagueRewardStar.StarAnimationType.Lost);
			break;
		}
	}

	private void OnStepFinished()
	{
		this.stepIndex++;
		// Playback stops silently after the last step; nothing is signalled when the sequence
		// ends.
		if (this.stepIndex == this.steps.Count)
		{
			return;
		}
		this.PlayStep(this.steps[this.stepIndex]);
	}

	private void OnExitFinished()
	{
		// Runs when the exit animation completes: the navigator closes the current screen, then
		// the rewards screen itself is hidden.
		this.ScreenService.HideCurrentScreen(true);
		this.RewardsScreen.Hide();
	}

	private ScreenNavigator screenService;

	private IServiceRequestFactory serviceRequestFactory;

	private LoadingScreenController loadingIndicator;

	private IAchievementManager achievementManager;

	public LeagueRewardsScreen RewardsScreen;

	private RenderStateKey rewards;

	private int stepIndex;

	private List<LeagueRewardsComponent.AnimationStep> steps;

	/// <summary>
	/// One playback step: kind selects the screen animation, and index is a reveal type, a league
	/// id or a star position depending on kind.
	/// </summary>
	internal struct AnimationStep
	{
		public LeagueRewardsComponent.AnimationStepKind kind;

		public int index;
	}
}
