/*
 * Drives the pilot's wheeled robot in test drives by holding keys for measured stretches of
 * physics time, then checks where the robot ends up. The tests cover forward travel and stopping,
 * turning right under keyboard control, a robot whose wheels all stand in one column, and leaving
 * by the pause menu without exceptions. HoldFor presses its keys, runs frames until fixed time
 * passes the deadline, and then releases them. Called with no keys, it only lets the physics run.
 * Keys are bound before they are held, so that the input maps them to driving actions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Driving a wheeled robot: the starting robot's four wheels on the map's ground.
public partial class MatchTests
{
    static void HoldFor(TestDrive drive, float seconds, params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
            EngineHost.KeyDown(key);
        // The deadline uses Time.fixedTime, so it counts physics steps and not rendered frames.
        // For example, two seconds at a 0.02 s step is about 100 steps.
        float until = Time.fixedTime + seconds;
        drive.FramesUntil(() => Time.fixedTime > until);
        foreach (KeyCode key in keys)
            EngineHost.KeyUp(key);
    }

    [Fact]
    public void TheForwardKeyDrivesTheWheeledRobotForwardOnTheGroundAndItStopsWhenReleased()
    {
        using (TestDrive drive = new TestDrive())
        {
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            Transform machine = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            Vector3 start = machine.position;
            HoldFor(drive, 2f, KeyCode.W);
            // Two seconds of the wheels' drive, held to the speed limit, on the ground.
            Assert.InRange(machine.position.z - start.z, 5f, 40f);
            // Sideways drift must stay under half a unit and height within one unit of zero,
            // showing that the robot went straight and stayed on the ground.
            Assert.InRange(Mathf.Abs(machine.position.x - start.x), 0f, 0.5f);
            Assert.InRange(machine.position.y, -1f, 1f);
            // The starting robot must have made exactly four wheel colliders.
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<WheelCollider>().Length);

            // With no keys held, the robot coasts for one second. It must then move less than 0.1
            // units over the next half second.
            HoldFor(drive, 1f);
            Vector3 stopped = machine.position;
            HoldFor(drive, 0.5f);
            Assert.InRange(Vector3.Distance(stopped, machine.position), 0f, 0.1f);
        }
    }

    [Fact]
    public void TheRightKeyTurnsTheWheeledRobotToTheRightWithKeyboardControl()
    {
        using (TestDrive drive = new TestDrive(GameModeType.TestMode, StringLookup.Lookup(1458756976), new PlayerRecord[0], controls: new ControlSettings { controlType = ControlType.KeyboardControl }))
        {
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            drive.Bind(StringLookup.Lookup(1458744489), KeyCode.D);
            Transform machine = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            HoldFor(drive, 3f, KeyCode.W);
            // After three seconds of straight driving, the heading must stay within a degree of
            // zero. DeltaAngle maps 359° to -1°, so a slight drift either way still passes.
            Assert.InRange(Mathf.DeltaAngle(0f, machine.eulerAngles.y), -1f, 1f);
            HoldFor(drive, 0.6f, KeyCode.W, KeyCode.D);
            // With D added for 0.6 s, the yaw must grow by 5 to 150 degrees. A positive yaw in
            // Unity turns clockwise seen from above, which is to the right.
            Assert.InRange(Mathf.DeltaAngle(0f, machine.eulerAngles.y), 5f, 150f);
            Assert.InRange(machine.position.y, -1f, 1f);
        }
    }

    // Wheels that all stand in one column are all on its right side, with none on the left.
    [Fact]
    public void ARobotWhoseWheelsAllStandInOneColumnDrivesForward()
    {
        uint wheel = GameServer.Catalog.Wheel, block = GameServer.Catalog.Block;
        // Each part is an id followed by x, y and z. Four blocks form a 2 by 2 base at x 24–25 and
        // z 24–25, and all four wheels sit at x 26 from z 23 to 26, beside that base.
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            wheel, 26, 1, 23, wheel, 26, 1, 24, wheel, 26, 1, 25, wheel, 26, 1, 26).Cubes;
        Assert.True(Forward(robot) > 1f);
    }

    [Fact]
    public void LeavingATestDriveByItsPauseMenuStopsTheVehicleLoopsWithNoException()
    {
        List<string> exceptions = new List<string>();
        // Only messages of type Exception are collected. The handler is attached after Escape, so
        // it covers just the quit and the scene change that follows.
        Application.LogCallback log = (message, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(message + stackTrace); };
        using (TestDrive drive = new TestDrive())
        {
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            drive.Bind(StringLookup.Lookup(1458754174), KeyCode.Escape);
            HoldFor(drive, 0.5f, KeyCode.W);
            drive.Key(KeyCode.Escape);
            Application.logMessageReceived += log;
            try
            {
                // Sends OnClick to the pause menu's Quit button through the UI camera, the same
                // way a player's click arrives.
                UICamera.Notify(GameObject.Find("Quit"), "OnClick", null);
                drive.FramesUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == SceneLoader.SceneName);
                // Twenty more frames after the switch give any vehicle loop that is still running
                // time to throw.
                drive.Frames(20);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            Assert.Equal(SceneLoader.SceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Empty(exceptions);
        }
    }
}
