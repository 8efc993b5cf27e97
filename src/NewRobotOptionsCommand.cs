/*
 * Decides whether the new-robot options screen may open. Execute starts CheckRobotSlots on the
 * task runner, and that method fetches a slot limit through a CostRequest while the loading
 * indicator is shown. If the request fails, the indicator is hidden and the method stops. If the
 * garage already holds at least that many slots, the indicator is hidden and a dialog showing the
 * limit appears; otherwise NewRobotOptionsScreen is shown. All four injected properties must be
 * set before Execute runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Services;
using Services.Web.Protocol;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.ServiceLayer.Simple.Value.Result;

internal sealed class NewRobotOptionsCommand : ICommand
{
	public NewRobotOptionsCommand() {}

	[Inject]
	private IServiceRequestFactory RequestFactory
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
	private LoadingScreenController LoadingIndicator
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
	private GarageMediator Garage
	{
		get
		{
			return garage;
		}
		set
		{
			garage = value;
		}
	}

	[Inject]
	private ScreenNavigator ScreenNavigator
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

	public void Execute()
	{
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.CheckRobotSlots));
	}

	private IEnumerator CheckRobotSlots()
	{
		CostRequest request = this.RequestFactory.Create<CostRequest>();
		TaskService<uint> task = new TaskService<uint>(request);
		// The wait sequence receives OnRequestStarted and OnRequestFailed as callbacks. Show and
		// every Hide in this class use the same lookup key.
		yield return new TaskWaitSequence(task, new Action(this.OnRequestStarted), new Action(this.OnRequestFailed)).GetEnumerator();
		if (!task.succeeded)
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458720362));
			yield break;
		}
		uint requiredSlots = task.result;
		// The uint limit is widened through ulong so that it compares with the slot count. For
		// example, 8 used slots against a limit of 8 blocks the screen, while 7 used slots lets it
		// open.
		if (this.Garage.GetSlotCount() >= (long)((ulong)requiredSlots))
		{
			this.LoadingIndicator.Hide(StringLookup.Lookup(1458720362));
			// GetReplaceString puts requiredSlots in place of the placeholder key inside the
			// dialog text.
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458736351)), StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458720337), StringLookup.Lookup(1458707597), requiredSlots.ToString())), null, true);
			yield break;
		}
		this.ScreenNavigator.ShowScreen(GuiScreens.NewRobotOptionsScreen);
	}

	private void OnRequestStarted()
	{
		this.LoadingIndicator.Show(StringLookup.Lookup(1458720362), false);
	}

	private void OnRequestFailed()
	{
		this.LoadingIndicator.Hide(StringLookup.Lookup(1458720362));
	}

	private IServiceRequestFactory requestFactory;
	private LoadingScreenController loadingIndicator;
	private GarageMediator garage;
	private ScreenNavigator screenNavigator;
}
