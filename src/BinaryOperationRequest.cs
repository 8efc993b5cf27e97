/// <summary>
/// Builds an operation request with code 124 and no parameters; all other behavior comes from the
/// base command, which is given two looked-up strings and zero.
/// </summary>
internal sealed class BinaryOperationRequest : global::QuitOnErrorCommand, global::aya, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
    public BinaryOperationRequest() : base(global::StringLookup.Lookup(1458756945), global::StringLookup.Lookup(1458814379), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 124;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest() { Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = this.GetOperationCode() };
    }
}
