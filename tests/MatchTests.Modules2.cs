using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The shield and teleport modules in a running match.
public partial class MatchTests
{
    [Fact]
    public void TheShieldModulesKeyPutsAShieldUpAheadAndTheBattleServerTellsTheOthers()
    {
        using (TestDrive match = ModuleMatch(GameServer.Catalog.Shield, ItemCategory.ShieldModule))
        {
            Heard spawned = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<TransformPacket2>(NetworkEvent.SpawnShield, spawned);

            match.Key(KeyCode.Alpha2);
            Simulation.ShieldEntity shield = Object.FindObjectOfType<Simulation.ShieldEntity>();
            Assert.NotNull(shield);
            // Nothing in its way: it stands at the module's range (its stats' 40) ahead of the camera.
            Assert.True(shield.gameObject.activeSelf);
            Assert.InRange(Vector3.Distance(shield.transform.position, Camera.main.transform.position), 40f, 42f);
            match.FramesUntil(() => spawned.What != null);
            Assert.NotNull(spawned.What);
        }
    }

    [Fact]
    public void TheTeleportModulesKeyMovesTheRobotToWhereTheCameraAimsAndTheBattleServerTellsTheOthers()
    {
        using (TestDrive match = ModuleMatch(GameServer.Catalog.Teleport, ItemCategory.TeleportModule))
        {
            Heard teleported = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<SerializedCameraState>(NetworkEvent.ActivateTeleportEffect, teleported);
            Rigidbody machine = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).GetComponent<Rigidbody>();
            Simulation.Hardware.Modules.TeleportModuleImplementor teleport = Object.FindObjectOfType<Simulation.Hardware.Modules.TeleportModuleImplementor>();
            Vector3 start = machine.position;

            // The camera where a battle camera follows, 3 above and 6 behind the robot (the scene's
            // stays at the map's middle on the ground), looking 10 degrees down: its aim meets the
            // ground 16 ahead of it, within the module's range (its stats' 40).
            Camera.main.transform.position = start + new Vector3(0f, 3f, -6f);
            Camera.main.transform.rotation = Quaternion.Euler(10f, 0f, 0f);

            match.Key(KeyCode.Alpha2);
            Assert.True(teleport.teleportActivated);
            Vector3 aim = teleport.destination;
            // The robot's centre of mass goes where the aim meets the ground, ahead.
            Assert.True(aim.z > start.z && Vector3.Distance(start, aim) > 6f);
            match.FramesUntil(() => !teleport.teleportActivated);
            Assert.False(teleport.teleportActivated);
            // It ends its move near the aim and settles on the ground there, a few tenths off.
            Assert.InRange(Vector3.Distance(machine.position, aim), 0f, 1f);
            match.FramesUntil(() => teleported.What != null);
            Assert.NotNull(teleported.What);
        }
    }
}
