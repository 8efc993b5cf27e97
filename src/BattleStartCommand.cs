/*
 * Ends a battle as a draw. Execute sets the battle state to Draw, calls UiLock.ndb(false), builds
 * the draw results prefab, posts the draw voice event, then hands a coroutine to TaskRunner. The
 * coroutine checks the prefab's Animation once per frame and switches the HUD to the battle stats
 * screen only after it stops playing.
 */
using System.Collections;
using Simulation;
using Svelto.Command.Dispatcher;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class BattleStartCommand : IDispatchableCommand
{
    [Inject]
    public GameStateHolder BattleFlow { private get; set; }

    [Inject]
    public ScreenNavigator2 HudControl { private get; set; }

    [Inject]
    public CameraController UiLock { private get; set; }

    [Inject]
    public IGameObjectFactory PrefabFactory { private get; set; }

    [Inject]
    public SoundEventQueue AudioPlayer { private get; set; }

    #region ICommand

    public void Execute()
    {
        this.BattleFlow.Set(GameStateResult.Draw);
        this.UiLock.ndb(false);

        // Initial Battle Results
        var battleResults =
            this.PrefabFactory.Build(
                "[BattleStats]Containers/BattleResults_Draw");

        // Sound
        this.AudioPlayer.Post(AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_Draw));


        TaskRunner.Instance.Run(this.WaitForAnimation(battleResults.GetComponent<Animation>()));
    }

    IEnumerator WaitForAnimation(Animation animation)
    {
        while (animation.isPlaying)
        {
            yield return null;
        }


        this.HudControl.ShowScreen(GuiScreens.BattleStatsScreen);
    }

    #endregion
}
