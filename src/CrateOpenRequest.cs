/*
 * Sends a service request whose only parameter is a crate category name. Inject stores an int that
 * CreateOperationRequest casts to Loot.CrateCategory and turns into its name string.
 * HandleResponse only writes a log line. Inject must run before the request is built, or the field
 * stays zero.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class CrateOpenRequest : QuitOnErrorCommand, IInjectableRequest, IServiceRequest<int>, IAnswerOnComplete, IServiceRequest
{
    int crateType;

    public CrateOpenRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458805391), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 74;
    }

    public void Inject(int amount)
    {
        crateType = amount;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        operationRequest.Parameters =  new System.Collections.Generic.Dictionary<byte, object> {
            { (byte)86, ((Loot.CrateCategory)crateType).ToString()} };
        return operationRequest;
    }

    public override void HandleResponse(OperationResponse response)
    {
        Utility.Console.Log(StringLookup.Lookup(1458805486));
    }
}
