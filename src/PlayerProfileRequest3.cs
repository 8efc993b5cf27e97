/*
 * Sends a roster as the Photon operation with code 2. Inject supplies the RosterList, and Execute
 * first forwards it to the chat singleton, then runs the base request, which builds the operation
 * with CreateOperationRequest. Inject has to be called before Execute, since both steps use the
 * roster.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerProfileRequest3 : PhotonRequestBase, IInjectableRequest2, IServiceRequest<RosterList>, IServiceRequest
{
    private RosterList rosterList;

    public PlayerProfileRequest3()
        : base(StringLookup.Lookup(1458761611), StringLookup.Lookup(1458762120), 0)
    {
        return;
    }

    public override void Execute()
    {
        ChatSingleton.GetInstance().ForwardCommand(this.rosterList);
        base.Execute();
        return;
    }

    public void Inject(RosterList roster)
    {
        this.rosterList = roster;
        return;
    }

    protected override byte GetOperationCode()
    {
        return 2;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        Dictionary<byte, object> dictionaries;
        OperationRequest operationRequest;
        // Parameter key 2 carries the owner name and key 4 the roster count.
        Dictionary<byte, object> dictionaries1 = new Dictionary<byte, object>();
        dictionaries1.Add(2, this.rosterList.OwnerName());
        dictionaries1.Add(4, this.rosterList.Count());
        dictionaries = dictionaries1;
        operationRequest = new OperationRequest();
        operationRequest.OperationCode = this.GetOperationCode();
        operationRequest.Parameters = dictionaries;
        return operationRequest;
    }
}
