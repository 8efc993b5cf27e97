/*
 * Builds a match request from injected MatchRequestData and returns the integer under response key
 * 13. Inject must run first, and it also forwards the data's hhj to the chat singleton. On
 * failure, the server error reason is replaced with the errorCode's name as a BattleJoinError
 * before base failure handling runs.
 */
#region Using Directives

using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

#endregion

sealed class MatchRequest : PhotonRequestCommand<int>, IPhotonOperation4, IServiceRequest<MatchRequestData>, IAnswerOnComplete<int>, IServiceRequest
{
    public MatchRequest() : base(StringLookup.Lookup(1458761611), StringLookup.Lookup(1458761727), 0)
    {
    }

    public void Inject(MatchRequestData data)
    {
        ChatSingleton.GetInstance().ForwardCommand(data.hhj);
        requestData = data;
    }

    protected override byte GetOperationCode()
    {
        return 0;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        var request = new OperationRequest {
            OperationCode =
                GetOperationCode()
        };

        // Stays empty when hhj is null, so key 2 always holds a string.
        var server = string.Empty;

        if (requestData.hhj != null) {
            server = requestData.hhj.OwnerName();
        }

        var parameters = new Dictionary<byte, object> {
            {
                25,
                requestData.hhl.IsRanked
            }, {
                26,
                requestData.hhl.IsBrawl
            }, {
                27,
                requestData.hhl.IsCustomGame
            }, {
                1,
                requestData.hhl.type
            }, {
                24,
                requestData.hho
            }, {
                2,
                server
            }, {
                3,
                requestData.hhk
            }, {
                4,
                requestData.hhm
            }, {
                14,
                requestData.hhn
            }
        };

        request.Parameters = parameters;

        return request;
    }

    protected override int ReadResponse(OperationResponse response)
    {
        // Throws if key 13 is missing or does not hold a boxed int.
        return (int) response.Parameters[13];
    }

    protected override void FailWith(System.Exception exception)
    {
        ServerErrorState.reasonID = null;
        // errorCode is read as it stands when the failure happens, and its enum name becomes the
        // reason text.
        ServerErrorState.serverReason = ((BattleJoinError) ServerErrorState.errorCode).ToString();
        base.FailWith(exception);
    }

    MatchRequestData requestData;
}
