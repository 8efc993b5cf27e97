/*
 * Asks the server for its clock with operation 63 and no parameters, then reads parameter 71 as a
 * Windows file time in 100-nanosecond ticks and converts it to a UTC DateTime.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerTimeRequest : CompletableOperation<DateTime>, IServerRequest, IServiceRequest, IAnswerOnComplete<DateTime>
{
    public ServerTimeRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810940), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 63;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override DateTime ParseResponse(OperationResponse response)
    {
        // The explicit cast requires a boxed long; any other numeric type stored there throws
        // InvalidCastException.
        long fileTime = (long)response.Parameters[71];
        return DateTime.FromFileTimeUtc(fileTime);
    }
}
