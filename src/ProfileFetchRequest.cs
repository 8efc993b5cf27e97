/*
 * Cached service request that fetches a serialized snapshot with operation code 53 and an empty
 * parameter set. The response's parameter 1 must be a string-keyed dictionary of Hashtables. The
 * entry under a looked-up key becomes the SerializedSnapshot, and isDone is set for the ITask
 * interface. ClearCache drops the cached response.
 */
using System.Collections.Generic;

using ExitGames.Client.Photon;

using Svelto.ServiceLayer;
using Svelto.Tasks;

internal class ProfileFetchRequest : CachedOperation<SerializedSnapshot>, LoadLayoutRequest, ITask
{
	private bool _isDone;

	public bool isDone => _isDone;

	public ProfileFetchRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808387), 3) {}

    protected override byte GetOperationCode()
    {
        return 53;
    }
    
    private void SetDone(bool value)
    {
        _isDone = value;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
               {
                   OperationCode = GetOperationCode(),
                   Parameters = new Dictionary<byte, object>()
               };
    }

    protected override SerializedSnapshot ParseResponse(OperationResponse opResponse)
    {
        // A wrong parameter type throws InvalidCastException, and a missing entry throws
        // KeyNotFoundException. In either case isDone stays false.
        var ss = new SerializedSnapshot(((Dictionary<string, Hashtable>)opResponse.Parameters[1])[StringLookup.Lookup(1458809262)]);
        SetDone(true);
        return ss;
    }

    /// <summary>
    /// Exposed only through the LoadLayoutRequest interface, so callers must hold it as that type
    /// to reset the cache.
    /// </summary>
    void LoadLayoutRequest.ClearCache()
    {
        ClearCachedResponse();
    }
}
