/*
 * A service request that sends a name under parameter key 31 with operation code 37. Inject sets
 * the name, and CreateOperationRequest builds the outgoing request from it. When the response
 * arrives, any SessionCache entry under that name is removed before the base class handles the
 * response. Only then does isDone turn true.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class NameRequest : ServiceCommandBase, LoadClanRequest, IServiceRequest<string>, IAnswerOnComplete, ITask, IServiceRequest, IAbstractTask
{
    public NameRequest() : base(StringLookup.Lookup(1458829829), StringLookup.Lookup(1458829912), 0)
    {
    }

    public bool isDone
    {
        get
        {
            // Stays false until HandleOperationResponse has run.
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    protected override byte GetOperationCode()
    {
        return 37;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add(31, this.name);
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = parameters
        };
    }

    public void Inject(string name)
    {
        this.name = name;
    }

    public override void HandleOperationResponse(OperationResponse response)
    {
        // The cache entry is removed before the base handler runs, so code reached from the base
        // handling cannot find a stale entry for this name.
        if (SessionCache.lookupByKey.ContainsKey(this.name))
        {
            SessionCache.lookupByKey.Remove(this.name);
        }
        base.HandleOperationResponse(response);
        this.SetDone(true);
    }

    private string name;

    private bool done;
}
