/*
 * Buys a community robot item. Inject supplies the item; Execute refreshes a timestamp and, with
 * the currency value that the callback receives, runs CheckPurchase on the task runner.
 * CheckPurchase rejects items that have expired, items whose forge cost cannot be calculated and
 * items that cost more than the available currency. Otherwise it shows a forge confirmation, and
 * accepting it starts PurchaseRobot. PurchaseRobot checks the slot limit, sends a cube update and
 * then a robot grant request, and on success reloads the scene and the garage before showing the
 * garage screen; each failure path hides the loading indicator and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mothership;
using RoboCraftCommon.MatchData;
using Services;
using Services.Web.Protocol;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class RobotPurchaseCommand : IInjectableCommand<CommunityItemState>, ICommand
{
	public RobotPurchaseCommand() {}

	[Inject]
	internal RobotShopDialogPresenter UserProfile
	{
		get
		{
			return userProfile;
		}
		set
		{
			userProfile = value;
		}
	}

	[Inject]
	internal ITimestampListener SessionService
	{
		get
		{
			return sessionService;
		}
		set
		{
			sessionService = value;
		}
	}

	[Inject]
	internal GarageMediator CurrencyWallet
	{
		get
		{
			return currencyWallet;
		}
		set
		{
			currencyWallet = value;
		}
	}

	[Inject]
	internal RobotCostCalculator CostCalculator
	{
		get
		{
			return costCalculator;
		}
		set
		{
			costCalculator = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Inject]
	internal LoadingScreenController LoadingIndicator
	{
		get
		{
			return loadingIndicator;
		}
		set
		{
			loadingIndicator = value;
		}
	}

	[Inject]
	internal ScreenNavigator ScreenNavigator
	{
		get
		{
			return screenNavigator;
		}
		set
		{
			screenNavigator = value;
		}
	}

	[Inject]
	internal AppConfig SceneTransitions
	{
		get
		{
			return sceneTransitions;
		}
		set
		{
			sceneTransitions = value;
		}
	}

	public void Execute()
	{
		SessionService.RefreshTimestamp(delegate(long availableCurrency)
		{
			TaskRunner.Instance.Run(() => this.CheckPurchase(availableCurrency));
		});
	}

	/// <summary>
	/// Inject must run before Execute, since CheckPurchase and PurchaseRobot both read
	/// communityItem.
	/// </summary>
	public ICommand Inject(CommunityItemState item)
	{
		communityItem = item;
		return this;
	}

	private IEnumerator CheckPurchase(long availableCurrency)
	{
		// A remaining lifetime of zero seconds or less counts as expired. For example, an item
		// that expired one second ago gives -1 and shows the expired dialog.
		if ((this.communityItem.GetItem().GetExpiresAt() - DateTime.UtcNow).TotalSeconds <= 0.0)
		{
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754091)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710567))), null, true);
		}
		else
		{
			Dictionary<CubeTypeID, LootCubeData> cubeCosts;
			uint robitCost = 0u;
			// cubeCosts and robitCost come back as out parameters and are used only when costFound
			// is true.
			bool costFound = this.CostCalculator.TryCalculateForgeCost(this.communityItem.GetItem().GetStats(), out cubeCosts, out robitCost);
			if (!costFound)
			{
				ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710533)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710636))), null, true);
			}
			else if ((long)((ulong)robitCost) > availableCurrency)
			{
				// The uint cost is widened through ulong before it is compared with the signed
				// currency. For example, a cost of 500 against 499 available shows this dialog.
				this.UserProfile.ShowNotEnoughRobitsDialog(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710750)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710722)), robitCost);
			}
			else
			{
				// The callback captures cubeCosts and robitCost, so PurchaseRobot uses the same
				// values that the confirmation showed.
				this.UserProfile.ShowForgeConfirmation(robitCost, cubeCosts, delegate
				{
					TaskRunner.Instance.Run(this.PurchaseRobot(cubeCosts, robitCost));
				});
			}
		}
		yield break;
	}

	private IEnumerator PurchaseRobot(Dictionary<CubeTypeID, LootCubeData> cubeCosts, uint robitCost)
	{
		this.LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);
		CostRequest slotRequest = this.RequestFactory.Create<CostRequest>();
		TaskService<uint> slotTask = new TaskService<uint>(slotRequest);
		// The wait sequence's start callback shows the indicator again, and its failure callback
		// hides it.
		yield return new TaskWaitSequence(slotTask, () => this.LoadingIndicator.Show(StringLookup.Lookup(1458707160), false), () => this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
		if (!slotTask.succeeded)
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
			yield break;
		}
		uint maxSlots = slotTask.result;
		// As in the new-robot check, a used slot count at or above the limit blocks the purchase.
		// For example, 5 used slots with a limit of 5 shows the slot dialog.
		if (this.CurrencyWallet.GetSlotCount() >= (long)((ulong)maxSlots))
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
			this.ShowTooManySlots(maxSlots);
			yield break;
		}
		// Maps each cube type's ID to the cubeId field of its cost entry, and this map is the
		// payload of the cube update request.
		Dictionary<uint, uint> cubeTotals = new Dictionary<uint, uint>();
		foreach (KeyValuePair<CubeTypeID, LootCubeData> cubeCost in cubeCosts)
		{
			cubeTotals[cubeCost.Key.ID] = cubeCost.Value.cubeId;
		}
		CubeUpdateRequest cubeUpdateRequest = this.RequestFactory.Create<CubeUpdateRequest, Dictionary<uint, uint>>(cubeTotals);
		TaskService<PlayerSlotMapping> cubeUpdateTask = new TaskService<PlayerSlotMapping>(cubeUpdateRequest);
		yield return new TaskWaitSequence(cubeUpdateTask, () => this.LoadingIndicator.Show(StringLookup.Lookup(1458707160), false), () => this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
		if (!cubeUpdateTask.succeeded)
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
			yield break;
		}
		RobotGrantRequest grantRequest = this.RequestFactory.Create<RobotGrantRequest, int>(this.communityItem.GetItem().GetId());
		TaskService grantTask = new TaskService((IAnswerOnComplete)grantRequest);
		// The grant task is yielded directly, without a wait sequence, so the indicator shown at
		// the start of the method stays visible while it runs.
		yield return grantTask;
		if (!grantTask.succeeded)
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
			// Error code 18 shows the slot-limit dialog with the limit fetched earlier. Code 17
			// shows the not-enough-robits dialog, and any other code goes to ErrorReporter.pdf.
			if (grantTask.behaviour.errorCode == 18)
			{
				this.ShowTooManySlots(maxSlots);
			}
			else if (grantTask.behaviour.errorCode == 17)
			{
				this.UserProfile.ShowNotEnoughRobitsDialog(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710750)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710722)), robitCost);
			}
			else
			{
				ErrorReporter.pdf(grantTask.behaviour);
			}
			yield break;
		}
		this.SessionService.RefreshTimestamp(null);
		bool completed = false;
		// Reload reports completion only through its callback. The flag lets the coroutine wait by
		// yielding null until the callback has set it.
		this.SceneTransitions.Reload(delegate
		{
			completed = true;
		});
		while (!completed)
		{
			yield return null;
		}
		// The garage reload routine finishes before the view is refreshed and the screen changes.
		// The indicator is hidden last.
		yield return this.CurrencyWallet.ReloadRoutineFactory();
		this.CurrencyWallet.RefreshGarageView();
		this.ScreenNavigator.ShowScreen(GuiScreens.Garage);
		this.LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
	}

	/// <summary>
	/// Used both by the slot pre-check and by grant error 18. It puts maxSlots in place of the
	/// placeholder key in the dialog text.
	/// </summary>
	private void ShowTooManySlots(uint maxSlots)
	{
		this.UserProfile.ShowTooManySlotsDialog(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458710593), StringLookup.Lookup(1458707597), maxSlots.ToString()));
	}

	private RobotShopDialogPresenter userProfile;

	private ITimestampListener sessionService;

	private GarageMediator currencyWallet;

	private RobotCostCalculator costCalculator;

	private IServiceRequestFactory requestFactory;

	private LoadingScreenController loadingIndicator;

	private ScreenNavigator screenNavigator;

	private AppConfig sceneTransitions;

	private CommunityItemState communityItem;
}
