using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class SetFlagCountRequest : QuitOnErrorCommand, cvm, IServiceRequest<FlagCountMessage>, IAnswerOnComplete
{
    public SetFlagCountRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813587), 0)
    {
    }

    /// <summary>
    /// Operation code this request is sent under.
    /// </summary>
    protected override byte __n01428a46a2040f08439b85cd()
    {
        return 111;
    }

    protected override ExitGames.Client.Photon.OperationRequest __nb0363bb9de3a2a4e82e2c4cd()
    {
        // Keys 129 and 130 are the parameter codes the receiving side reads the amount and the
        // enabled flag from.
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

    protected override void __n130fcb907c8a44080db1de33(ExitGames.Client.Photon.OperationResponse a)
    {
        // The message is only stored globally after a response arrives, so the global value never
        // reflects an unanswered request.
        GlobalState.aork = _message;
        base.__n130fcb907c8a44080db1de33(a);
    }

    private FlagCountMessage _message;
}
