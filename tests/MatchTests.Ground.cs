using Xunit;

// Driving the ground movement kinds other than wheels in a test drive: skis and tracks.
public partial class MatchTests
{
    [Fact]
    public void ARobotOnSkisMovesForwardUnderTheForwardKey()
    {
        uint ski = GameServer.Catalog.Ski, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            ski, 23, 1, 24, ski, 26, 1, 24, ski, 23, 1, 25, ski, 26, 1, 25).Cubes;
        Assert.True(Forward(robot) > 1f);
    }

    [Fact]
    public void ARobotOnTankTracksMovesForwardUnderTheForwardKey()
    {
        uint track = GameServer.Catalog.Track, block = GameServer.Catalog.Block;
        byte[] robot = GameServer.Robot.Build(1u, "Robot", block, 24, 1, 24, block, 25, 1, 24, block, 24, 1, 25, block, 25, 1, 25,
            track, 23, 1, 24, track, 26, 1, 24, track, 23, 1, 25, track, 26, 1, 25).Cubes;
        Assert.True(Forward(robot) > 1f);
    }
}
