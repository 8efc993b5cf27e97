using Xunit;

// Flying on rotor blades and pushing on propellers in a test drive, from the forward key.
public partial class MatchTests
{
    [Fact]
    public void ARobotOnRotorBladesFliesForwardUnderTheForwardKey()
    {
        uint rotor = GameServer.Catalog.Rotor, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            rotor, 23, 1, 24, rotor, 26, 1, 24, rotor, 23, 1, 25, rotor, 26, 1, 25).Cubes;
        Assert.True(Forward(robot) > 1f);
    }

    [Fact]
    public void ARobotOnPropellersMovesForwardUnderTheForwardKey()
    {
        uint propeller = GameServer.Catalog.Propeller, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            propeller, 23, 1, 24, propeller, 26, 1, 24, propeller, 23, 1, 25, propeller, 26, 1, 25).Cubes;
        Assert.True(Forward(robot) > 1f);
    }
}
