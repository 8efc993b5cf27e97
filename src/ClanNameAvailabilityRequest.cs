/*
 * Defines a server request with operation code 132 and an empty parameter set; QuitOnErrorCommand
 * handles the two looked-up strings and the 0 passed to the base constructor.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class ClanNameAvailabilityRequest : QuitOnErrorCommand, PlayerLevelRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete {
    public ClanNameAvailabilityRequest() : base(StringLookup.Lookup(1458814144), StringLookup.Lookup(1458813985), 0) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 132;
    }
    /// <summary>
    /// Each call builds a new request object, so sends never share a parameter dictionary.
    /// </summary>
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest() {
                Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode()
 };
    }
}
