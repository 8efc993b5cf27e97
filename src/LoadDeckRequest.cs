/*
 * Sends the ids held by an injected IdListHolder and, on reply, mirrors those same ids into
 * GlobalState.PendingIds. Inject must run before the request is built, since
 * CreateOperationRequest reads the holder.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class LoadDeckRequest : ServiceRequestBase9<IdListHolder>, IDeckRequest
{
    private IdListHolder answerHolder;

    public LoadDeckRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813655), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 114;
    }

    public void Inject(IdListHolder answer)
    {
        this.answerHolder = answer;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request1 = new OperationRequest();
        request1.Parameters = new Dictionary<byte, object>();
        int[] items = this.answerHolder.GetIds().ToArray();
        request1.Parameters[58] = items;
        request1.OperationCode = this.GetOperationCode();
        return request1;
    }

    protected override IdListHolder ParseResponse(OperationResponse response)
    {
        // Nothing is read from the response; clearing first leaves PendingIds holding exactly the
        // ids that were sent, in the same order.
        GlobalState.PendingIds.FastClear();
        GlobalState.PendingIds.AddRange(this.answerHolder.GetIds());
        return this.answerHolder;
    }
}
