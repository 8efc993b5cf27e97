/*
 * Sends a uint-to-uint map to the server as operation 17 and turns the reply into a
 * PlayerSlotMapping. Inject copies the map, and CreateOperationRequest copies it again, serializes
 * it with BinaryFormatter and puts the bytes under parameter 72. ParseResponse reads a
 * string-keyed map from parameter 73 and a timestamp from parameter 74, and writes both into
 * GlobalState as well as into the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Svelto.ServiceLayer;
using Utility;

internal sealed class SyncDictionaryRequest : ServiceRequestBase9<PlayerSlotMapping>, CubeSyncRequest, IServiceRequest<Dictionary<uint, uint>>, IAnswerOnComplete<PlayerSlotMapping>, IServiceRequest
{
    private Dictionary<uint, uint> _items;

    public SyncDictionaryRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813079), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 17;
    }

    /// <summary>
    /// Copies the caller's map so the caller's later changes don't alter what is sent. It must run
    /// before the request executes, because CreateOperationRequest enumerates _items.
    /// </summary>
    public void Inject(Dictionary<uint, uint> items)
    {
        _items = new Dictionary<uint, uint>(items);
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest opRequest = new OperationRequest();
        opRequest.Parameters = new Dictionary<byte, object>();
        Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
        foreach (KeyValuePair<uint, uint> item in _items)
        {
            dictionary.Add(item.Key, item.Value);
        }
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        formatter.Serialize(stream, dictionary);
        opRequest.Parameters[(byte)72] = stream.ToArray();
        opRequest.OperationCode = GetOperationCode();
        return opRequest;
    }

    protected override PlayerSlotMapping ParseResponse(OperationResponse matchResult)
    {
        Dictionary<string, int> dictionary = matchResult.Parameters[(byte)73] as Dictionary<string, int>;
        long num = Convert.ToInt64(matchResult.Parameters[(byte)74]);
        ItemPayload payload = new ItemPayload();
        payload.timestamp = Convert.ToUInt32(num);
        GlobalState.LastTimestamp = num;
        if (GlobalState.IdRemap == null)
        {
            GlobalState.IdRemap = new Dictionary<uint, uint>();
        }
        Dictionary<uint, uint> dictionary2 = new Dictionary<uint, uint>();
        foreach (KeyValuePair<string, int> item in dictionary)
        {
            // Keys arrive as hexadecimal strings, so "1A" becomes 26. Each entry is merged into
            // the shared GlobalState.IdRemap, overwriting existing keys, and is also collected for
            // this response alone.
            uint key = Convert.ToUInt32(item.Key, 16);
            uint value = Convert.ToUInt32(item.Value);
            GlobalState.IdRemap[key] = value;
            dictionary2[key] = value;
        }
        return new PlayerSlotMapping(payload, new Dictionary<uint, uint>(dictionary2));
    }
}
