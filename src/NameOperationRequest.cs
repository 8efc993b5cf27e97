/*
 * Sends operation 52 with one parameter, the string passed to Inject, under key 1.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class NameOperationRequest : ServiceCommandBase, ILoadClanSeasonRewardRequest, IServiceRequest<string>, IAnswerOnComplete, IServiceRequest
{
    private string value;

    public NameOperationRequest() : base(StringLookup.Lookup(1458766910), StringLookup.Lookup(1458766879), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 52;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // The parameter dictionary is built fresh on each call, so a later Inject affects only
        // requests created afterwards; if Inject was never called, the value sent is null.
        return new OperationRequest
                   {
                       OperationCode = this.GetOperationCode(), 
                       Parameters =
                           new Dictionary<byte, object>
                               {
                                   {
                                       1, 
                                       this.value
                                   }
                               }
                   };
    }

    public void Inject(string value)
    {
        this.value = value;
    }
}
