/*
 * Checks the taunt both ways. The pilot's taunt key sends the robot's position to the other
 * players, and a rival's taunt is placed at the position and rotation it was sent with. A Heard
 * command on the rival's dispatcher records what the rival's client receives, so the first half
 * can be checked.
 */
using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The taunt in a running match.
public partial class MatchTests
{
    [Fact]
    public void TheTauntKeyTellsTheOthersWhereTheRobotStandsAndATauntHeardStandsWhereItWasSent()
    {
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.Bind(StringLookup.Lookup(1458744659), KeyCode.T);
            Heard heard = new Heard();
            // Registered before the key press, so the rival's dispatcher hands any taunt it
            // receives to heard.
            match.dispatchers["rival"].DispatchNetworkCommand<TransformSnapshot>(NetworkEvent.Taunt, heard);

            match.Key(KeyCode.T);
            // What stays null until the rival's client has received the taunt.
            match.FramesUntil(() => heard.What != null);
            // Where the robot stands (it may still settle on the ground by a little since).
            Assert.InRange(Vector3.Distance(GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform.position, ((TransformSnapshot)heard.What).position), 0f, 0.1f);

            // The rival's taunt, which the pilot hears from the battle server.
            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.Taunt, new TransformSnapshot { id = 1, name = "rival", position = new Vector3(-30f, 1f, -50f), rotation = Quaternion.Euler(0f, 90f, 0f) });
            // The received taunt shows as an object named Taunt, checked against the exact
            // position and rotation sent.
            match.FramesUntil(() => GameObject.Find("Taunt") != null);
            Transform taunt = GameObject.Find("Taunt").transform;
            Assert.Equal(new Vector3(-30f, 1f, -50f), taunt.position);
            Assert.Equal(Quaternion.Euler(0f, 90f, 0f), taunt.rotation);
        }
    }
}
