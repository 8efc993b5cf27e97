/*
 * Runs a slot purchase as a coroutine on the task runner, with a loading screen shown during each
 * request. It fetches a cost and refuses with a dialog when the garage already has at least that
 * many slots; otherwise it requests the new slot and adds it to the garage. A one-time
 * confirmation per user, kept in player preferences, may show a tutorial, and its answer decides
 * whether a login command or an action command runs last.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class PurchaseCommand2 : ICommand
{
	public PurchaseCommand2()
	{
	}

	[Inject]
	private GarageMediator Garage
	{
		get
		{
			return this.garage;
		}
		set
		{
			this.garage = value;
		}
	}

	[Inject]
	private LoadingScreenController LoadingScreen
	{
		get
		{
			return this.loadingScreen;
		}
		set
		{
			this.loadingScreen = value;
		}
	}

	[Inject]
	private IServiceRequestFactory RequestFactory
	{
		get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	private ICommandFactory CommandFactory
	{
		get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	public void Execute()
	{
		TaskRunner.Instance.Run(this.PurchaseRoutine());
	}

	private IEnumerator PurchaseRoutine()
	{
		// Stays false unless the tutorial runs and returns the default choice, so a user who
		// already confirmed always reaches the action command.
		bool confirmed = false;
		this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
		CostRequest costRequest = this.RequestFactory.Create<CostRequest>();
		TaskService<uint> costTask = new TaskService<uint>(costRequest);
		yield return new TaskWaitSequence(costTask, delegate()
		{
			this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
		}, delegate()
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
		}).GetEnumerator();
		if (!costTask.succeeded)
		{
			yield break;
		}
		uint cost = costTask.result;
		// For example, 3 slots and a cost of 3 show the dialog with that cost and stop the
		// routine; a cost of 4 lets the purchase go on.
		if (this.Garage.GetSlotCount() >= (long)cost)
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703095)), string.Format(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703079)), cost)), null, true);
			yield break;
		}
		RewardRequest rewardRequest = this.RequestFactory.Create<RewardRequest>();
		TaskService<SlotRecord> rewardTask = new TaskService<SlotRecord>(rewardRequest);
		yield return new TaskWaitSequence(rewardTask, delegate()
		{
			this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
		}, delegate()
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
		}).GetEnumerator();
		if (!rewardTask.succeeded)
		{
			yield break;
		}
		SlotRecord result = rewardTask.result;
		// The new item starts with no bonuses, no categories and a count of zero, and its priority
		// takes the count returned by the reward request.
		ItemData2 item = new ItemData2(result.id);
		item.Name = result.name;
		item.Bonuses = new Dictionary<uint, uint>();
		item.Count = 0u;
		item.SlotId = new UniqueSlotIdentifier(result.slot);
		item.Categories = new FasterList<ItemCategory>();
		item.Priority = result.count;
		this.Garage.AddSlot(item);
		this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
		string prefsKey = PurchaseCommand2.GetPreferenceName();
		bool alreadyConfirmed = PlayerPrefs.GetInt(prefsKey, 0) == 1;
		// Waits one frame at a time until the garage finishes its transition, before any
		// confirmation request or tutorial.
		while (this.Garage.IsTransitioning())
		{
			yield return null;
		}
		if (!alreadyConfirmed)
		{
			ConfirmRequest confirmService = this.RequestFactory.Create<ConfirmRequest>();
			TaskService<RoomAccess> confirmTask = new TaskService<RoomAccess>(confirmService);
			this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
			yield return new TaskWaitSequence(confirmTask, delegate()
			{
				this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
			}, delegate()
			{
				this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			}).GetEnumerator();
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			if (confirmTask.succeeded)
			{
				RoomAccess access = confirmTask.result;
				// The tutorial appears only when the room allows neither rejoining nor spectating,
				// and the preference is set only after it has been shown, so later purchases by
				// this user skip it.
				if (!access.AllowRejoin && !access.AllowSpectate)
				{
					yield return this.Garage.ShowTutorialRoutine(delegate(ConfirmChoice choice)
					{
						confirmed = (choice == default(ConfirmChoice));
					});
					PlayerPrefs.SetInt(prefsKey, 1);
				}
			}
		}
		if (confirmed)
		{
			this.CommandFactory.Build<LoginCommand>().Execute();
		}
		else
		{
			MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756879), false);
			this.CommandFactory.Build<ApplyActionCommand>().Inject(options).Execute();
		}
	}

	private static string GetPreferenceName()
	{
		// The key is a looked-up prefix, a slash and the current username, so each account keeps
		// its own confirmation flag.
		StringBuilder stringBuilder = new StringBuilder(StringLookup.Lookup(1458703055));
		stringBuilder.Append('/');
		stringBuilder.Append(Authentication.User.Instance().Username);
		return stringBuilder.ToString();
	}

	private GarageMediator garage;

	private LoadingScreenController loadingScreen;

	private IServiceRequestFactory requestFactory;

	private ICommandFactory commandFactory;
}
