/*
 * Fetches a pair of account flags from the server once and then serves them from
 * `GlobalState.ActiveState`. `Execute` goes to the server only while that cache is empty. On a
 * reply, `ParseResponse` builds the `FlagPair` and stores it in the cache. Later calls hand the
 * cached pair straight to the success callback without a round trip.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class AccountSettingsRequest : ServiceRequestBase9<FlagPair>, SettingsRequest, IServiceRequest, IAnswerOnComplete<FlagPair>
{
    public AccountSettingsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806798), 3)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 18;
    }

    public override void Execute()
    {
        FlagPair? nullable = GlobalState.ActiveState;
        // An empty cache means no reply has been parsed yet, so the base request runs and
        // `ParseResponse` fills the cache.
        if (!nullable.HasValue)
        {
            base.Execute();
            return;
        }

        // With a cached value, nothing is sent, and the success callback runs only if an answer
        // with a success handler was set.
        if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
            this.GetAnswer().succeed(GlobalState.ActiveState.Value);
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = this.GetOperationCode()
        };
    }

    protected override FlagPair ParseResponse(OperationResponse response)
    {
        // The reply must carry a hashtable under parameter 17; the flags are read from it by key.
        Hashtable table = (Hashtable)response.Parameters[(byte)(17)];
        // A missing key leaves that flag `true`, so an empty table yields `IsActive` and
        // `IsVisible` both set.
        FlagPair result = new FlagPair { IsActive = ReadValue<bool>(table, StringLookup.Lookup(1458806894), true), IsVisible = ReadValue<bool>(table, StringLookup.Lookup(1458806866), true) };
        GlobalState.ActiveState = result;
        return result;
    }

    private static T ReadValue<T>(ExitGames.Client.Photon.Hashtable table, string key, T fallback)
    {
        object value;
        if (table.TryGetValue(key, out value))
        {
            // The stored value is cast directly, so a value of another type throws
            // `InvalidCastException` rather than falling back.
            return (T)value;
        }

        return fallback;
    }
}
