/*
 * Registers, in its constructor, which concrete request class the base ServiceRequestFactory pairs
 * with each request interface, through fourteen AddRelation calls. Some calls pass a third type
 * argument alongside the pair, and the base class decides how that type is used. The class keeps
 * no state of its own beyond what these calls register.
 */
using Svelto.ServiceLayer;

sealed class GameServiceRequestFactory : ServiceRequestFactory, ChatPreferences
{
    public GameServiceRequestFactory()
    {
        AddRelation<ChatServiceRequest, LoginRequest2, ChatRequestParams>();
        AddRelation<IRoomEntryRequest, RoomEntryRequest, RoomInfoData>();
        AddRelation<ILoginRequest, LoginRequest, LogEntry>();
        AddRelation<IBoolResultRequest, BoolResultRequest>();
        AddRelation<FriendListRequest4, GetNamesRequest>();
        AddRelation<FriendInviteAction, PlayerNameRequest, string>();
        AddRelation<FriendInviteRequest, FriendListRequest3, string>();
        AddRelation<IJoinGameRequest, JoinGameRequest, ResourceEntry2>();
        AddRelation<IRequestPayload, SessionRequest, CaseInsensitiveKey>();
        AddRelation<IListEntriesRequest, ListEntriesRequest>();
        AddRelation<IPhotonRequest4, SocialSessionRequest, ResourceEntry2>();
        AddRelation<IRequestMarker, StringTableRequest>();
        AddRelation<IMiscRequest, MiscRequest>();
        AddRelation<IChatRequest, CanSendPrivateMessageRequest, string>();
    }
}
