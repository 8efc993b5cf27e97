/*
 * Handles a won match. It records the won state, calls the HUD and stats services, runs a
 * PlayerAliveRequest with true, then builds a victory object and posts the victory sounds. Showing
 * the battle stats screen waits for that object's animation to finish, but it runs on the task
 * runner, so Execute returns before the screen changes.
 */
using System.Collections;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class VictoryCommand : Svelto.Command.Dispatcher.IDispatchableCommand
{
	[Inject]
	public ICommandFactory CommandFactory { private get; set; }

	[Inject]
	public IGameObjectFactory GameObjectFactory { private get; set; }
	
	[Inject]
	public GameStateHolder GameState { private get; set; }
	
	[Inject]
	public ScreenNavigator2 ScreenNavigator { private get; set; }
	
	[Inject]
	public CameraController HudController { private get; set; }
	
	[Inject]
	internal AimTicker StatsService { private get; set; }
	
	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory { private get; set; }
	
	[Inject]
	internal SoundEventQueue AudioService { private get; set; }
	
	public void Execute()
	{
		GameState.Set(Simulation.GameStateResult.Won);
		
		HudController.ndb(true);
		
		StatsService.ResumeFiring();
		
		// The request is created and executed without an answer set, so any result it produces is
		// not handled here.
		IServiceRequest serviceRequest = ServiceRequestFactory.Create<PlayerAliveRequest, bool>(true);
		
		serviceRequest.Execute();
		
		showWonLose();
	}
	
	private void showWonLose()
	{
		GameObject victoryGO = GameObjectFactory.Build(StringLookup.Lookup(1458824450));
		
		Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458824564), Fabric.EventAction.PlaySound);
		
		AudioService.Post(AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_Victory));
		
        // The built object must carry an Animation component, because the coroutine polls its
        // isPlaying flag until the animation stops.
        TaskRunner.Instance.Run(showGui(victoryGO.GetComponent<Animation>()));
	}
	
	IEnumerator showGui(Animation animation)
	{
		while(animation.isPlaying)
		{
			yield return null;
		}
		
		ScreenNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
	}
}
