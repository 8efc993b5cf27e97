/*
 * Uploads the injected voxel grid's machine to the service. On success it reloads the config and
 * the garage, then executes a follow-up action command; on failure it hides the loading screen and
 * reports the error. Inject must run before Execute, because DoExecute reads the grid it stores.
 * The work runs as a coroutine on the task runner, yielding on each service task.
 */
using System.Collections;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class SyncTaskCommand: IInjectableCommand<IVoxelGrid>, ICommand
{
	[Inject]
	private IServiceRequestFactory serviceFactory { get; set; }
	[Inject]
	private LoadingScreenController loadingScreen { get; set; }
	[Inject]
	private ScreenNavigator screenNavigator { get; set; }
	[Inject]
	private AppConfig appConfig { get; set; }
	[Inject]
	private GarageMediator garageMediator { get; set; }
	[Inject]
	private ICommandFactory commandFactory { get; set; }

	#region IInjectableCommand implementation
	
	public void Execute ()
	{
		TaskRunner.Instance.Run(DoExecute);
	}

	IEnumerator DoExecute()
	{
		loadingScreen.Show(StringLookup.Lookup(1458708208), false);

		MachineModel machine = voxelGrid.GetMachineModel();
		// The request carries two serialisations of the machine: its byte array and its state
		// bytes.
		ISyncMachineRequest request = serviceFactory.Create<ISyncMachineRequest, EncryptionKeys>(new EncryptionKeys(machine.ToByteArray(), machine.ToStateBytes()));
		TaskService loginTask = new TaskService(request);
		yield return loginTask;

		if (!loginTask.succeeded)
		{
			loadingScreen.Hide(StringLookup.Lookup(1458708208));

			// Error code 18 takes a separate path. A cost request is run, and its result is
			// inserted into a dialog instead of reporting the original error.
			if (loginTask.behaviour.errorCode == 18)
			{
				CostRequest fallbackRequest = serviceFactory.Create<CostRequest>();
				TaskService<uint> fallbackTask = new TaskService<uint>(fallbackRequest);
				yield return fallbackTask;

				if (!fallbackTask.succeeded)
				{
					ErrorReporter.pdf(fallbackTask.behaviour);
					yield break;
				}

				ErrorReporter.pdg(new DialogOptions(StringTable.Instance.GetString(StringLookup.Lookup(1458736351)), StringTable.Instance.GetReplaceString(StringLookup.Lookup(1458708188), StringLookup.Lookup(1458707597), fallbackTask.result.ToString())), null, true);
				yield break;
			}

			ErrorReporter.pdf(loginTask.behaviour);
			yield break;
		}

		bool isComplete = false;
		// The reload reports completion through its callback; the loop below waits one frame at a
		// time until the callback fires.
		appConfig.Reload(() => isComplete = true);

		while (!isComplete)
			yield return null;

		yield return garageMediator.ReloadRoutineFactory();

		garageMediator.RefreshGarageView();
		// Hidden under the same key it was shown with, after the garage has reloaded.
		loadingScreen.Hide(StringLookup.Lookup(1458708208));
		commandFactory.Build<ApplyActionCommand>().Inject(new MatchOptions(StringLookup.Lookup(1458756879), false)).Execute();
	}
	
	#endregion
	
	
	#region IInject implementation
	
	public ICommand Inject (IVoxelGrid parameters)
	{
		voxelGrid = parameters;
		return this;
	}
	
	#endregion
	
	#region Private members
	
	IVoxelGrid voxelGrid;
	#endregion
}
