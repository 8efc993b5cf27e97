/*
 * Starts the brawl entry flow as a coroutine. Unless remaining capacity already exceeds base
 * capacity, it fetches brawl parameters from the server behind a loading screen. If the brawl is
 * not locked, it hands the returned game mode to BrawlEntryFlowCommand. A locked brawl is only
 * logged, and a failed request is reported through the error reporter.
 */
using System;
using System.Collections;
using Services.Web.Photon;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Console = Utility.Console;

internal sealed class BrawlEntryCommand : ICommand
{
	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingScreen { get; private set; }

	[Inject]
	private BrawlService BrawlService { get; set; }

	public void Execute()
	{
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.FetchBrawlFlow));
	}

	public IEnumerator FetchBrawlFlow()
	{
		// Returning here skips the request entirely, so no loading screen appears; equal
		// capacities still go on to the request.
		if (this.BrawlService.RemainingCapacity() > this.BrawlService.BaseCapacity())
		{
			yield break;
		}
		BrawlParametersRequest request = this.RequestFactory.Create<BrawlParametersRequest>();
		TaskService<GetBrawlRequestResult> task = new TaskService<GetBrawlRequestResult>(request);
		this.LoadingScreen.Show(StringLookup.Lookup(1458712380), false);
		yield return task;
		this.LoadingScreen.Hide(StringLookup.Lookup(1458712380));
		if (task.succeeded)
		{
			if (!task.result.BrawlParameters.IsLocked)
			{
				BrawlEntryFlowCommand command = this.CommandFactory.Build<BrawlEntryFlowCommand>();
				command.WithGameMode(task.result.Details.GameMode);
				command.Execute();
			}
			else
			{
				Console.Log(StringLookup.Lookup(1458725446));
			}
		}
		else
		{
			ErrorReporter.pdf(task.behaviour);
		}
	}
}
