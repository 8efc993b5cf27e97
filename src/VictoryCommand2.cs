/*
 * Carries out a match win. It records the Won state, calls ndb(true) on the camera controller,
 * resumes firing, and sends a PlayerAliveRequest with true. It then builds the victory label, sets
 * its text, plays the victory sound, and starts a task that waits for the label's animation. Once
 * that animation stops, a close sound plays and the battle stats screen opens.
 */
using System.Collections;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class VictoryCommand2 : IDispatchableCommand, ICommand
{
    [Inject]
    public ICommandFactory CommandFactory { private get; set; }

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public GameStateHolder GameStateController { private get; set; }

    [Inject]
    public ScreenNavigator2 ScreenNavigator { private get; set; }

    [Inject]
    public CameraController ControlLock { private get; set; }

    [Inject]
    public StringTable2 PlayerStatus { private get; set; }

    [Inject]
    internal AimTicker MatchLifecycle { private get; set; }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    public void Execute()
    {
        GameStateController.Set(GameStateResult.Won);
        ControlLock.ndb(true);
        MatchLifecycle.ResumeFiring();
        IServiceRequest request = ServiceRequestFactory.Create<PlayerAliveRequest, bool>(true);
        request.Execute();
        ShowVictoryLabel();
    }

    private void ShowVictoryLabel()
    {
        GameObject victoryLabel = GameObjectFactory.Build(StringLookup.Lookup(1458824524));
        victoryLabel.GetComponent<VictoryLabelSetter>().SetVictoryLabel(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458824350)));
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Pit_End_Victory), EventAction.PlaySound);
        // The label object must carry both VictoryLabelSetter and Animation components for these
        // calls to work.
        TaskRunner.Instance.Run(WaitForVictoryAnimation(victoryLabel.GetComponent<Animation>()));
    }

    private IEnumerator WaitForVictoryAnimation(Animation victoryAnimation)
    {
        // Polled once per frame; if the animation is not playing at the first check, the stats
        // screen opens straight away.
        while (victoryAnimation.isPlaying)
        {
            yield return null;
        }

        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Gui_LevelUp_Close), EventAction.PlaySound);
        ScreenNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
    }
}
