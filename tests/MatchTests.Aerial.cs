using Xunit;

// Driving the aerial movement kinds in a test drive, from the forward key.
public partial class MatchTests
{
    // Two flat wings, which the aerofoil controller counts as lifting wings: they push the robot,
    // and once it has speed they lift it (and pitch it up, so its facing no longer tells the push).
    [Fact]
    public void ARobotOnFlatWingsRisesOnceTheForwardKeyGivesItSpeed()
    {
        uint wing = GameServer.Catalog.Wing, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            wing, 23, 1, 24, wing, 26, 1, 24).Cubes;
        float rise;
        Forward(robot, out rise);
        Assert.True(rise > 1f);
    }

    [Fact]
    public void ARobotOnThrustersMovesForwardUnderTheForwardKey()
    {
        uint thruster = GameServer.Catalog.Thruster, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            thruster, 23, 1, 24, thruster, 26, 1, 24).Cubes;
        Assert.True(Forward(robot) > 1f);
    }
}
