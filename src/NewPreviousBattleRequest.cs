/*
 * Sends operation 53 with one string argument under key 1, and builds a previous-battle result
 * from eleven numbered reply parameters.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class NewPreviousBattleRequest : RequestBase2<SocialServiceLayer.Photon.GetNewPreviousBattleRequestData>, PreviousBattleRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<SocialServiceLayer.Photon.GetNewPreviousBattleRequestData>, Svelto.ServiceLayer.IServiceRequest {
    private string requestArgument;
    public NewPreviousBattleRequest() : base(StringLookup.Lookup(1458830452), StringLookup.Lookup(1458831290), 0) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 53;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        System.Collections.Generic.Dictionary<byte, object> dictionary = new System.Collections.Generic.Dictionary<byte, object>();
        // requestArgument comes from Inject; if Inject was not called first, null is sent under
        // key 1.
        dictionary.Add(1, requestArgument);
        System.Collections.Generic.Dictionary<byte, object> dictionary2 = dictionary;
        return new ExitGames.Client.Photon.OperationRequest() {
                OperationCode = GetOperationCode(), Parameters = dictionary2
 };
    }
    /// <summary>
    /// Must be called before the request is built.
    /// </summary>
    public void Inject(string argument) {
        requestArgument = argument;
    }
    /// <summary>
    /// Each value is unboxed directly, so a missing key throws KeyNotFoundException and a value of
    /// another boxed type throws InvalidCastException. The constructor takes key 57 (month) before
    /// key 56, so the argument order differs from the key order.
    /// </summary>
    protected override SocialServiceLayer.Photon.GetNewPreviousBattleRequestData ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        int num = (int)response.Parameters[56];
        int month = (int)response.Parameters[57];
        int size = (int)response.Parameters[58];
        int num2 = (int)response.Parameters[59];
        int num3 = (int)response.Parameters[61];
        int num4 = (int)response.Parameters[52];
        int num5 = (int)response.Parameters[67];
        int num6 = (int)response.Parameters[50];
        int num7 = (int)response.Parameters[54];
        int num8 = (int)response.Parameters[55];
        float percentTier = (float)response.Parameters[64];
        return new SocialServiceLayer.Photon.GetNewPreviousBattleRequestData(month, num, size, num2, num3, num4, num5, num6, num7, num8, percentTier);
    }
}
