/*
 * Handles a lost match. Execute records Lost in the game state, calls the camera controller and
 * aim ticker, and sends a PlayerAliveRequest with false. It then builds the defeat screen. The
 * value supplied through Inject selects the player whose name fills the screen's label. A
 * coroutine on the shared TaskRunner waits for the screen's animation to finish before moving to
 * the battle stats screen.
 */
using Fabric;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System.Collections;
using System.CodeDom.Compiler;
using UnityEngine;

internal sealed class DefeatCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
	public ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	[Inject]
	public Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[Inject]
	public GameStateHolder GameStateController
	{
		private get
		{
			return this.gameState;
		}
		set
		{
			this.gameState = value;
		}
	}

	[Inject]
	public ScreenNavigator2 ScreenNavigator
	{
		private get
		{
			return this.screenNavigator;
		}
		set
		{
			this.screenNavigator = value;
		}
	}

	[Inject]
	public CameraController MatchControl
	{
		private get
		{
			return this.cameraController;
		}
		set
		{
			this.cameraController = value;
		}
	}

	[Inject]
	public StringTable2 PlayerNameLookup
	{
		private get
		{
			return this.playerNames;
		}
		set
		{
			this.playerNames = value;
		}
	}

	[Inject]
	public TargetLockTracker TargetService
	{
		private get
		{
			return this.targetService;
		}
		set
		{
			this.targetService = value;
		}
	}

	[Inject]
	internal AimTicker BattleStatsTracker
	{
		private get
		{
			return this.aimTicker;
		}
		set
		{
			this.aimTicker = value;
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

	/// <summary>
	/// The request's Execute is called, but its outcome is not read here; building the defeat
	/// screen is always the last step.
	/// </summary>
	public void Execute()
	{
		this.GameStateController.Set(GameStateResult.Lost);
		this.MatchControl.ndb(false);
		this.BattleStatsTracker.ResumeFiring();
		IServiceRequest serviceRequest = this.RequestFactory.Create<PlayerAliveRequest, bool>(false);
		serviceRequest.Execute();
		this.ShowDefeatScreen();
	}

	/// <summary>
	/// Keeps the dependency only if it is a ByteValueSerializer; any other object leaves the field
	/// null. Must run before Execute, because ShowDefeatScreen reads dependency.value.
	/// </summary>
	public IDispatchableCommand Inject(object dependency)
	{
		this.dependency = (dependency as ByteValueSerializer);
		return this;
	}

	private void ShowDefeatScreen()
	{
		GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458824524));
		// Looks up the Player targets linked to the dependency's value and uses the first one. The
		// list must hold at least one entry, or the indexing throws.
		System.Collections.Generic.IList<int> list = this.TargetService.GetLinkedTargets(TargetType.Player, this.dependency.value);
		int playerId = list[0];
		// Formats the localized template with the linked player's name as its argument and writes
		// the result to the label component on the built object.
		gameObject.GetComponent<VictoryLabelSetter>().SetVictoryLabel(string.Format(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458824373)), this.PlayerNameLookup.GetString(playerId)));
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Pit_End_Defeated), EventAction.PlaySound);
		// The wait runs as a task, so this method returns while the animation is still playing.
		TaskRunner.Instance.Run(this.WaitForAnimation(gameObject.GetComponent<Animation>()));
	}

	private IEnumerator WaitForAnimation(Animation animation)
	{
		// Yields once per frame until the animation stops; the closing sound and the screen change
		// happen only after that.
		while (animation.isPlaying)
		{
			yield return null;
		}
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Gui_LevelUp_Close), EventAction.PlaySound);
		this.ScreenNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
		yield break;
	}

	private ICommandFactory commandFactory;

	private Svelto.Factories.IGameObjectFactory gameObjectFactory;

	private GameStateHolder gameState;

	private ScreenNavigator2 screenNavigator;

	private CameraController cameraController;

	private StringTable2 playerNames;

	private TargetLockTracker targetService;

	private AimTicker aimTicker;

	private IServiceRequestFactory requestFactory;

	private ByteValueSerializer dependency;
}
