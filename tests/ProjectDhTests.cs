using System.Collections.Generic;
using Xunit;

public class ProjectDhTests
{
    [Fact]
    public void ABonusCounterTableComesBackFromItsBytes()
    {
        CounterTableBlob sent = new CounterTableBlob();
        sent.SetCounters(new Dictionary<int, Dictionary<uint, uint>>
        {
            { 3, new Dictionary<uint, uint> { { 100u, 4u }, { 250u, 1u } } },
            { 7, new Dictionary<uint, uint>() }
        });

        Dictionary<int, Dictionary<uint, uint>> received = new CounterTableBlob(sent.Serialize()).nfv();

        Assert.Equal(2, received.Count);
        Assert.Equal(4u, received[3][100u]);
        Assert.Equal(1u, received[3][250u]);
        Assert.Empty(received[7]);
    }

    [Fact]
    public void AServersCustomErrorCarriesItsText()
    {
        ErrorPacket received = new ErrorPacket(new ErrorPacket("kicked by an admin").Serialize());

        Assert.Equal(ErrorCode.STR_ERR_CUSTOM_STRING, received.ErrorCode);
        Assert.Equal("kicked by an admin", received.CustomMessage);
    }

    [Fact]
    public void TheMatchClockCountsOnlyOnceStartedAndTellsItsListeners()
    {
        GameTimeSource clock = new GameTimeSource();
        List<float> heard = new List<float>();
        clock.AddTimeListener(heard.Add);
        clock.SetTime(90f);

        clock.Tick(1f);
        Assert.Equal(90f, clock.ixj());
        Assert.Empty(heard);

        clock.StartClock();
        clock.Tick(1.5f);
        Assert.Equal(91.5f, clock.ixj());
        Assert.Equal(new[] { 91.5f }, heard);
    }
}
