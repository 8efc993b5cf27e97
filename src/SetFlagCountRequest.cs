/*
 * Web-service request that sends a FlagCountMessage's amount and enabled flag under the
 * SetAvatarInfo operation code. Once the response arrives, it stores the message in
 * GlobalState.FlagCounts. Inject must supply the message before the request is built, because
 * CreateOperationRequest and the response handler both read it.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class SetFlagCountRequest : QuitOnErrorCommand, ISaveAvatarRequest, IServiceRequest<FlagCountMessage>, IAnswerOnComplete
{
    public SetFlagCountRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813587), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.SetAvatarInfo;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        // The amount goes under parameter key 129 and the enabled flag under key 130.
        var parameters = new Dictionary<byte, object>
        {
            {
                129,
                _message.Amount
            },
            {
                130,
                _message.IsEnabled
            }
        };

        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = parameters
        };
    }

    public void Inject(FlagCountMessage a)
    {
        _message = a;
    }

    public override void HandleOperationResponse(ExitGames.Client.Photon.OperationResponse a)
    {
        // The message is stored before the base class handles the response.
        GlobalState.FlagCounts = _message;
        base.HandleOperationResponse(a);
    }

    private FlagCountMessage _message;
}
