/*
 * Loads a chosen slot after the user confirms. Inject stores the slot id, and Execute starts
 * LoadRoutine on the shared TaskRunner. The routine shows a confirmation dialogue and waits for it
 * to close. When the user confirms, it blocks the UI with a loading screen, clears the garage's
 * pending amount and sends a SessionRequest2 for the slot. After the request the garage data is
 * reloaded either way, but the slot is applied only when the request succeeded.
 */
using Axion;
using PlayerManagement;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections;
using System.CodeDom.Compiler;

internal sealed class LoadPlayerDataCommand : IInjectableCommand<uint>, ICommand
{
	[Inject]
	internal SellDialogController Connection
	{
		get
		{
			return this.sellDialog;
		}
		set
		{
			this.sellDialog = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	internal GarageMediator PlayerData
	{
		private get
		{
			return this.garage;
		}
		set
		{
			this.garage = value;
		}
	}

	[Inject]
	internal LoadingScreenController UiBlocker
	{
		private get
		{
			return this.loadingScreen;
		}
		set
		{
			this.loadingScreen = value;
		}
	}

	/// <summary>
	/// Must be called before Execute, since LoadRoutine reads the stored slot id.
	/// </summary>
	public ICommand Inject(uint slotId)
	{
		this.slotId = slotId;
		return this;
	}

	public void Execute()
	{
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.LoadRoutine));
	}

	private IEnumerator LoadRoutine()
	{
		bool loadSucceeded = false;
		this.Connection.ShowLabels(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709604)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709575)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458710439)));
		// The callback copies the dialogue result into loadSucceeded; a declined dialogue ends the
		// routine with no further change.
		yield return this.Connection.WaitUntilHidden(delegate(bool confirmed)
		{
			loadSucceeded = confirmed;
		});
		bool accepted = loadSucceeded;
		if (accepted)
		{
			this.UiBlocker.Show(StringLookup.Lookup(1458707160), false);
			this.PlayerData.ClearPendingAmount();
			SessionRequest2 task = this.RequestFactory.Create<SessionRequest2, uint>(this.slotId);
			TaskService service = new TaskService(task);
			yield return new TaskWaitSequence(service, delegate
			{
				UiBlocker.Show(StringLookup.Lookup(1458707160), false);
			}, delegate
			{
				UiBlocker.Hide(StringLookup.Lookup(1458707160));
			}).GetEnumerator();
			// Hidden again after the wait, whichever way the request ended.
			this.UiBlocker.Hide(StringLookup.Lookup(1458707160));
			bool succeeded = service.succeeded;
			if (succeeded)
			{
				yield return this.PlayerData.ReloadRoutineFactory();
				this.PlayerData.ApplySlotAndRefresh(this.slotId);
				this.PlayerData.FinishEditing();
			}
			else
			{
				// On failure the garage view is refreshed without applying the slot.
				yield return this.PlayerData.ReloadRoutineFactory();
				this.PlayerData.RefreshGarageView();
				this.PlayerData.FinishEditing();
			}
		}
		yield break;
	}

	private SellDialogController sellDialog;

	private IServiceRequestFactory requestFactory;

	private GarageMediator garage;

	private LoadingScreenController loadingScreen;

	private uint slotId;
}
