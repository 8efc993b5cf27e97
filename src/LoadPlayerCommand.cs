/*
 * Loads a two-player test session. After Inject supplies the room settings, Execute starts a
 * loading task that clears the catalog, marks the timer and sends three service requests in
 * parallel. When the batch completes with both setup data and a validation result, a byte payload
 * is fetched using the username and setupData.secondaryId. Two PlayerRecords are then built, one
 * for the local player and one from the validation result, stored in the static dictionary, handed
 * to Presenter, and test mode starts in the named room. Service errors go to ErrorReporter.pdf.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Services.Simulation;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class LoadPlayerCommand : IInjectableCommand<RoomSettings>, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlayerIdSource sessionStore;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LoadingFlowController dispatcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WorldSwitchController modeSwitcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ElapsedTimer stateController;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ItemCatalogService presenter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NetworkSessionInfo inventory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PremiumTimer settingsProvider;

	private RoomSettings roomSettings;

	private GameSetupData setupData;

	private ValidationResult validationResult;

	/// <summary>
	/// Shared by all instances; each successful load clears it and refills it with two records
	/// keyed by name.
	/// </summary>
	private static Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();

	[Inject]
	public PlayerIdSource SessionStore
	{
		private get
		{
			return sessionStore;
		}
		set
		{
			sessionStore = value;
		}
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Inject]
	public LoadingFlowController Dispatcher
	{
		private get
		{
			return dispatcher;
		}
		set
		{
			dispatcher = value;
		}
	}

	[Inject]
	public WorldSwitchController ModeSwitcher
	{
		get
		{
			return modeSwitcher;
		}
		private set
		{
			modeSwitcher = value;
		}
	}

	[Inject]
	public ElapsedTimer StateController
	{
		private get
		{
			return stateController;
		}
		set
		{
			stateController = value;
		}
	}

	[Inject]
	public ItemCatalogService Presenter
	{
		private get
		{
			return presenter;
		}
		set
		{
			presenter = value;
		}
	}

	[Inject]
	public NetworkSessionInfo Inventory
	{
		private get
		{
			return inventory;
		}
		set
		{
			inventory = value;
		}
	}

	[Inject]
	public PremiumTimer SettingsProvider
	{
		private get
		{
			return settingsProvider;
		}
		set
		{
			settingsProvider = value;
		}
	}

	/// <summary>
	/// Stores the settings and returns this instance so the caller can chain Execute.
	/// </summary>
	public ICommand Inject(RoomSettings settings)
	{
		roomSettings = settings;
		return this;
	}

	public void Execute()
	{
		StartLoading();
	}

	private void StartTestMode()
	{
		ModeSwitcher.StartGameMode(GameModeType.TestMode, roomSettings.GetRoomName(), true);
	}

	private void StartLoading()
	{
		// Clearing the catalog, marking the timer and sending the requests all run inside the
		// loading task.
		Dispatcher.StartLoadingTask(delegate
		{
			Presenter.ClearCatalog();
			StateController.Mark();
			LoadPlayers();
		});
	}

	private void LoadPlayers()
	{
		IProfileRequestUint task = RequestFactory.Create<IProfileRequestUint>();
		task.SetAnswer(new ServiceAnswer<GameSetupData>(OnSetupLoaded, OnServiceError));
		WorldRequest task2 = RequestFactory.Create<WorldRequest>();
		task2.SetAnswer(new ServiceAnswer<ValidationResult>(OnValidationLoaded, OnServiceError));
		// The active item ids are cached before the battle, whose machines are built before a request
		// could answer, as the practice's start caches them.
		IdListRequest task3 = RequestFactory.Create<IdListRequest>();
		task3.SetAnswer(new ServiceAnswer<List<int>>(null, OnServiceError));
		ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
		parallelTaskCollection.Add(task);
		parallelTaskCollection.Add(task2);
		parallelTaskCollection.Add(task3);
		parallelTaskCollection.onComplete += delegate
		{
			// The error handler sets neither field, so a failed setup or validation request stops
			// here and test mode never starts.
			if (setupData == null || validationResult == null)
			{
				return;
			}
			// The payload request needs setupData.secondaryId, so it waits for the parallel batch
			// to finish.
			AuthenticatedRequest request = RequestFactory.Create<AuthenticatedRequest, AssetVersion>(new AssetVersion(Authentication.User.Instance().Username, setupData.secondaryId));
			request.SetAnswer(new ServiceAnswer<byte[]>(delegate(byte[] payload)
			{
				SessionStore.ahdo(out string playerId);
				PlayerRecord localPlayer = new PlayerRecord(Authentication.User.Instance().Username, playerId, setupData.machineInfo.ToByteArray(), 0u, SettingsProvider.IsPremium(), null, 0, 1, new FlagCountMessage(false, 0), null, false, 0.0, 0.0, null, null);
				localPlayer.SetPayload(payload);
				localPlayer.SetSimulation(new WeaponOrderSimulation(setupData.qualityProfile.Serialise()));
				// This record comes from the validation result, with its session token as both
				// name and id and its server token as payload.
				PlayerRecord testPlayer = new PlayerRecord(validationResult.sessionToken, validationResult.sessionToken, validationResult.machineModel.ToByteArray(), 1u, false, StringLookup.Lookup(1458757511), 0, 1, new FlagCountMessage(false, 0), null, true, 0.0, 0.0, null, null);
				testPlayer.SetPayload(validationResult.serverToken);
				Inventory.Reset();
				LoadPlayerCommand.players.Clear();
				// If both names match, the second record overwrites the first and the catalog gets
				// a single entry.
				LoadPlayerCommand.players[localPlayer.Name] = localPlayer;
				LoadPlayerCommand.players[testPlayer.Name] = testPlayer;
				Presenter.SetCatalog(LoadPlayerCommand.players);
				StartTestMode();
			}, OnServiceError));
			request.Execute();
		};
		TaskRunner.Instance.Run(parallelTaskCollection);
	}

	private void OnValidationLoaded(ValidationResult result)
	{
		validationResult = result;
	}

	private void OnSetupLoaded(GameSetupData data)
	{
		setupData = data;
	}

	private void OnServiceError(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}
}
