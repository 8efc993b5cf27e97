/*
 * Handles a lost battle in one pass: Execute records the Lost result in GameStateHolder, calls
 * ndb(false) on the injected CameraController, and resumes firing on the AimTicker. It then sends
 * a PlayerAliveRequest carrying false, builds a GameObject from a looked-up prefab name, and posts
 * a Fabric sound event plus the defeat voice-over through SoundEventQueue. Finally it hands
 * TaskRunner a coroutine that waits for the built object's Animation to stop before showing the
 * battle stats screen. Dependencies arrive through injected properties whose getters are private,
 * so the container must set them before Execute runs.
 */
using System.Collections;
using Robocraft.GUI;
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Tasks.Unity;
using UnityEngine;

internal sealed class DefeatCommand2 : IDispatchableCommand, ICommand
{
	[InjectAttribute]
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

	[InjectAttribute]
	public IGameObjectFactory GameObjectFactory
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

	[InjectAttribute]
	public GameStateHolder GameStateService
	{
		private get
		{
			return this.gameStateService;
		}
		set
		{
			this.gameStateService = value;
		}
	}

	[InjectAttribute]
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

	[InjectAttribute]
	public CameraController BattleHud
	{
		private get
		{
			return this.battleHud;
		}
		set
		{
			this.battleHud = value;
		}
	}

	[InjectAttribute]
	internal AimTicker BattleState
	{
		private get
		{
			return this.battleState;
		}
		set
		{
			this.battleState = value;
		}
	}

	[InjectAttribute]
	internal IServiceRequestFactory ServiceRequestFactory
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
	internal SoundEventQueue AudioService
	{
		private get
		{
			return this.audioService;
		}
		set
		{
			this.audioService = value;
		}
	}

	public void Execute()
	{
		this.GameStateService.Set(GameStateResult.Lost);
		this.BattleHud.ndb(false);
		this.BattleState.ResumeFiring();
		// The request is created with false as its payload and executed at once; nothing here
		// waits for or reads its outcome.
		IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<PlayerAliveRequest, bool>(false);
		serviceRequest.Execute();
		GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458824467));
		Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458816839), Fabric.EventAction.PlaySound);
		this.AudioService.Post(AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_Defeat));
		// The built object must carry an Animation component; the coroutine reads it on later
		// frames, so Execute returns before the screen changes.
		TaskRunner.Instance.Run(this.WaitForDefeatAnimation(gameObject.GetComponent<Animation>()));
	}

	private IEnumerator WaitForDefeatAnimation(Animation animation)
	{
		// Checked once per frame through yield return null; if the animation is not playing on the
		// first check, the stats screen is shown on the coroutine's first step.
		while (animation.isPlaying)
		{
			yield return null;
		}
		this.ScreenNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
		yield break;
	}

	private ICommandFactory commandFactory;

	private IGameObjectFactory gameObjectFactory;

	private GameStateHolder gameStateService;

	private ScreenNavigator2 screenNavigator;

	private CameraController battleHud;

	private AimTicker battleState;

	private IServiceRequestFactory serviceRequestFactory;

	private SoundEventQueue audioService;
}
