using UnityEngine;
using Xunit;

// A ballistic weapon's first shot in a running match.
public partial class MatchTests
{
    // The plasma, selected in the first slot, fires once from the fire key pressed for two frames:
    // its projectiles were made with the weapon, so the first shot flies (one made at the shot
    // would be hidden as its nodes reach the projectile engine) and strikes the rival's robot 20
    // ahead, which the battle server tells the rival of.
    [Fact]
    public void APlasmasFirstShotFliesAndStrikesTheRivalsRobot()
    {
        int[] order = { ItemKeys.ToItemKey(ItemCategory.PlasmaCannon, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, RobotWith(GameServer.Catalog.Plasma), order: order))
        {
            DamageHeard heard = RivalAhead(match, 20f);
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            match.Key(KeyCode.F, 2);
            match.FramesUntil(() => heard.Heard != null);
            Assert.NotNull(heard.Heard);
        }
    }
}
