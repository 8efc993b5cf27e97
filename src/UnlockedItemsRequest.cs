/*
 * Sends a map of unsigned IDs to the server as operation 64 and turns the reply into a
 * PlayerSlotMapping. Inject stores a copy of the input, which CreateOperationRequest serializes
 * with BinaryFormatter into parameter 72. ParseResponse reads the ID map and timestamp and also
 * records them in GlobalState.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class UnlockedItemsRequest : ServiceRequestBase9<PlayerSlotMapping>, CubeUpdateRequest, IServiceRequest<Dictionary<uint, uint>>, IAnswerOnComplete<PlayerSlotMapping>, IServiceRequest
{
    private Dictionary<uint, uint> items;

    public UnlockedItemsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807253), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 64;
    }

    /// <summary>
    /// This must be called before the request is built; otherwise items is null and
    /// CreateOperationRequest throws when it iterates it.
    /// </summary>
    public void Inject(Dictionary<uint, uint> value)
    {
        items = new Dictionary<uint, uint>(value);
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        Dictionary<uint, uint> copy = new Dictionary<uint, uint>();
        foreach (KeyValuePair<uint, uint> pair in items)
        {
            copy.Add(pair.Key, pair.Value);
        }
        MemoryStream stream;
        BinaryFormatter formatter;
        formatter = new BinaryFormatter();
        stream = new MemoryStream();
        formatter.Serialize(stream, copy);
        request.Parameters[72] = stream.ToArray();
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override PlayerSlotMapping ParseResponse(OperationResponse response)
    {
        Dictionary<string, int> ids = response.Parameters[73] as Dictionary<string, int>;
        long timestamp = Convert.ToInt64(response.Parameters[74]);
        ItemPayload payload = new ItemPayload();
        // Convert.ToUInt32 throws OverflowException for a negative timestamp or one above uint's
        // range, while LastTimestamp keeps the full long.
        payload.timestamp = Convert.ToUInt32(timestamp);
        GlobalState.LastTimestamp = timestamp;
        if (GlobalState.IdRemap == null)
        {
            GlobalState.IdRemap = new Dictionary<uint, uint>();
        }
        Dictionary<uint, uint> result = new Dictionary<uint, uint>();
        foreach (KeyValuePair<string, int> pair in ids)
        {
            // Keys arrive as hexadecimal strings, so "1A" becomes 26, and each entry overwrites
            // any earlier remap for the same key.
            uint key = Convert.ToUInt32(pair.Key, 16);
            uint value = Convert.ToUInt32(pair.Value);
            GlobalState.IdRemap[key] = value;
            result[key] = value;
        }
        return new PlayerSlotMapping(payload, new Dictionary<uint, uint>(result));
    }
}
