using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using UnityEngine;
using Xunit;

// The nano beam fired in a running match at an ally's damaged robot.
public partial class MatchTests
{
    // The pilot's robot with the nano beam in the laser's place and an ally's robot 50 ahead of it,
    // whose laser has lost 50 of its 200, as the battle server tells every player; the fire key
    // held: the beam strikes the ally's robot and gives its damaged cube the nano's 40, which every
    // player, the pilot too, writes on it as the battle server tells it back, so that the next beam
    // heals only the 10 left.
    [Fact]
    public void TheNanoBeamFiredAtAnAllysDamagedCubeHealsItAsTheBattleServerTellsEveryPlayer()
    {
        int[] order = { ItemKeys.ToItemKey(ItemCategory.NanoBeam, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord ally = new PlayerRecord("ally", "ally", GameServer.Catalog.StartingRobot(1u).Cubes, 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { ally }, RobotWith(GameServer.Catalog.Nano), order: order))
        {
            DamageHeard damaged = RivalAhead(match, 50f, "ally", 0);
            WeaponCubeData shot = new WeaponCubeData { Targeting = Simulation.Hardware.Weapons.TargetType.Player };
            shot.Segments.Add(new CubeSegment { machineId = 2, gridPosition = new Byte3(24, 2, 24), value = 50 });
            match.dispatchers["ally"].DispatchCommandOne(NetworkEvent.DamageCube, shot);
            match.FramesUntil(() => damaged.Heard != null);
            HealHeard healed = new HealHeard();
            match.dispatchers["ally"].DispatchNetworkCommand<WeaponShotData>(NetworkEvent.HealAllyResponse, healed);

            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => healed.Heard.Count >= 2);
            EngineHost.KeyUp(KeyCode.F);
            Assert.All(healed.Heard, heal => Assert.Equal(2, heal.Owner));
            Assert.Equal(new[] { 40, 10 }, healed.Heard.ConvertAll(heal => Assert.Single(heal.Entries).value));
            Assert.Equal(new Byte3(24, 2, 24), healed.Heard[1].Entries[0].gridPosition);
        }
    }

    // What a player on the battle server hears of the cubes that a nano beam healed.
    sealed class HealHeard : IDispatchableCommandWithDependency
    {
        public readonly List<WeaponShotData> Heard = new List<WeaponShotData>();

        public IDispatchableCommand Inject(object dependency)
        {
            Heard.Add((WeaponShotData)dependency);
            return this;
        }

        public void Execute()
        {
        }
    }
}
