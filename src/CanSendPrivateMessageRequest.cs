/*
 * Asks the chat service whether a private message may be sent to a named user. Inject stores the
 * name, BuildOperationRequest sends it as the UserName parameter under operation code 14, and
 * ParseResponse turns the reply's permission status and name into a ChatPermission.
 */
using ExitGames.Client.Photon;

internal sealed class CanSendPrivateMessageRequest : ChatRequestBase<ChatPermission>, IChatRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<ChatPermission>, Svelto.ServiceLayer.IServiceRequest
{
    private string userName;

    public CanSendPrivateMessageRequest()
    : base(StringLookup.Lookup(1458748207), StringLookup.Lookup(1458748174), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() => 14;

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        System.Collections.Generic.Dictionary<byte, object> p = new System.Collections.Generic.Dictionary<byte, object>();
        DictionaryParameterExtensions.AddParameter<string>(p, ChatServiceLayer.Photon.ChatParameterCode.UserName, userName);
        return new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = p
        };
    }

    /// <summary>
    /// The status is always read. The name is read back from the reply only when the status is
    /// Success, so any other status yields a ChatPermission with an empty name and that status.
    /// </summary>
    protected override ChatPermission ParseResponse(ExitGames.Client.Photon.OperationResponse a)
    {
        ChatPermissionStatus x = DictionaryParameterExtensions.GetParameter<ChatPermissionStatus>(a.Parameters, ChatServiceLayer.Photon.ChatParameterCode.CanSendPrivateMessage);
        string a2 = string.Empty;
        if (x == ChatPermissionStatus.Success)
        {
            a2 = DictionaryParameterExtensions.GetParameter<string>(a.Parameters, ChatServiceLayer.Photon.ChatParameterCode.UserName);
        }

        return new ChatPermission(a2, x);
    }

    /// <summary>
    /// Must be called before the request is built, because BuildOperationRequest sends whatever
    /// name is stored at that moment.
    /// </summary>
    public void Inject(string a)
    {
        userName = a;
    }
}
