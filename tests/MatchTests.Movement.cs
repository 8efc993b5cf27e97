using RCNetwork.Events;
using UnityEngine;
using Xunit;

// Driving the movement kinds other than wheels in a test drive, from the forward key.
public partial class MatchTests
{
    // How far the robot given goes along its facing in three seconds of the forward key held.
    static float Forward(byte[] robot)
    {
        float rise;
        return Forward(robot, out rise);
    }

    // The same, with how far the robot rose meanwhile.
    static float Forward(byte[] robot, out float rise)
    {
        using (TestDrive drive = new TestDrive(GameModeType.TestMode, StringLookup.Lookup(1458756976), new PlayerRecord[0], robot))
        {
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            Transform machine = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            Vector3 start = machine.position;
            float began = Time.fixedTime;
            EngineHost.KeyDown(KeyCode.W);
            drive.FramesUntil(() => Time.fixedTime > began + 3f);
            EngineHost.KeyUp(KeyCode.W);
            rise = machine.position.y - start.y;
            return Vector3.Dot(machine.position - start, machine.forward);
        }
    }

    // Four of each movement part at the corners of four blocks: hover blades, skis, tank tracks,
    // rotor blades, propellers and insect, mech and sprinter legs each take the robot forward.
    [Theory]
    [InlineData(GameServer.Catalog.Hover)]
    [InlineData(GameServer.Catalog.Ski)]
    [InlineData(GameServer.Catalog.Track)]
    [InlineData(GameServer.Catalog.Rotor)]
    [InlineData(GameServer.Catalog.Propeller)]
    [InlineData(GameServer.Catalog.InsectLeg)]
    [InlineData(GameServer.Catalog.MechLeg)]
    [InlineData(GameServer.Catalog.SprinterLeg)]
    public void ARobotOnFourOfAMovementPartMovesForwardUnderTheForwardKey(uint part)
    {
        uint block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            part, 23, 1, 24, part, 26, 1, 24, part, 23, 1, 25, part, 26, 1, 25).Cubes;
        Assert.True(Forward(robot) > 1f);
    }
}
