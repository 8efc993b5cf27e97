/*
 * Service request that sends operation code 50 with the injected key under parameter 1, and turns
 * the response parameters into a CustomGameSettings. Inject must run before the request is built,
 * or profileKey is sent as null.
 */
using System.Collections.Generic;

using Mothership;
using Simulation;
using Svelto.ServiceLayer;

internal sealed class FetchProfileRequest : RequestBase2<CustomGameSettings>, ClanDataRequest, IServiceRequest<StringKey>, IAnswerOnComplete<CustomGameSettings>, IServiceRequest
{
    public FetchProfileRequest() : base(StringLookup.Lookup(1458830619), StringLookup.Lookup(1458830705), 0) { }

    protected override byte GetOperationCode()
    { return 50; }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    { Dictionary<byte, object> parameters; Dictionary<byte, object> values = new Dictionary<byte, object>(); values.Add(1, profileKey); parameters = values; return new ExitGames.Client.Photon.OperationRequest() { OperationCode = GetOperationCode(), Parameters = parameters }; }

    public void Inject(StringKey key)
    { profileKey = key.Value; }

    /// <summary>
    /// Every key is read with the indexer and cast directly, so a missing key throws
    /// KeyNotFoundException and a wrong type throws InvalidCastException. The values go to the
    /// constructor in the order 47, 46, 49, 63, 54, 55, 31, 57, which differs from the order they
    /// are read.
    /// </summary>
    protected override CustomGameSettings ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    { int setting49 = (int)((Dictionary<byte, object>)response.Parameters)[49]; int setting63 = (int)((Dictionary<byte, object>)response.Parameters)[63]; int setting47 = (int)((Dictionary<byte, object>)response.Parameters)[47]; bool flag46 = (bool)((Dictionary<byte, object>)response.Parameters)[46]; int setting54 = (int)((Dictionary<byte, object>)response.Parameters)[54]; int setting55 = (int)((Dictionary<byte, object>)response.Parameters)[55]; string text31 = (string)((Dictionary<byte, object>)response.Parameters)[31]; int setting57 = (int)((Dictionary<byte, object>)response.Parameters)[57]; return new CustomGameSettings(setting47, flag46, setting49, setting63, setting54, setting55, text31, setting57); }

    private string profileKey;
}
