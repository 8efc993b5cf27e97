using System;
using PlayMaker;
using Xunit;

public class ProjectJrTests
{
    [Fact]
    public void ACrateScreenRequestHandsTheHandlersResultToTheNode()
    {
        // A node asks for the name of the second cube; the handler reads the index, assigns the
        // result and executes the request, which hands it to the node.
        string received = null;
        IPlayMakerDataRequest request = new GetCubeNameRequest(new GetCubeNameRequestInputParameters(1), result => received = result.CubeName);

        Assert.Equal(1, request.GetInputParameters<GetCubeNameRequestInputParameters>().CubeIndex);
        request.AssignResults(new GetCubeNameRequestResult("cube " + 1));
        request.Execute();

        Assert.Equal("cube 1", received);
    }

    [Fact]
    public void ARequestThatGotNoResultOrOneOfAnotherTypeAnswersWithTheDefaults()
    {
        GetCrateTypeRequestResult crate = null;
        IPlayMakerDataRequest crateRequest = new GetCrateTypeRequest(result => crate = result);
        crateRequest.AssignResults(new GetCubeNameRequestResult("not a crate"));
        crateRequest.Execute();
        Assert.Equal(Loot.CrateCategory.Undefined, crate.Category);

        CheckInBuildModeRequestReturn mode = null;
        IPlayMakerDataRequest modeRequest = new CheckInBuildModeRequest(result => mode = result);
        Assert.Null(modeRequest.GetInputParameters());
        modeRequest.Execute();
        Assert.False(mode.isInBuildMode);
    }

    [Fact]
    public void SavedChunksAreReadBackFromTheirJsonText()
    {
        var chunks = new JsonByteArrayList("[[1, 2, 255], [], [0]]").GetChunks();

        Assert.Equal(3, chunks.Count);
        Assert.Equal(new byte[] { 1, 2, 255 }, chunks[0]);
        Assert.Empty(chunks[1]);
        Assert.Equal(new byte[] { 0 }, chunks[2]);
        Assert.Throws<OverflowException>(() => new JsonByteArrayList("[[256]]"));
    }

    [Fact]
    public void JsonReadsObjectsArraysAndNumbersAndGivesNullForText()
    {
        var table = (System.Collections.Generic.Dictionary<string, object>)RoboCraft.MiniJSON.Json.Deserialize(
            RoboCraft.MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "count", 3 }, { "ratio", 0.5f }, { "names", new[] { "a", null } }, { "on", true } }));

        Assert.Equal(3L, table["count"]);
        Assert.Equal(0.5, table["ratio"]);
        Assert.Equal(new object[] { "a", null }, (System.Collections.Generic.List<object>)table["names"]);
        Assert.Equal(true, table["on"]);
        Assert.Null(RoboCraft.MiniJSON.Json.Deserialize("not json"));
    }
}
