/*
 * Service request answering with a friend list holder, plus a ready flag.
 */
using Svelto.ServiceLayer;

interface FriendListRequest2 : IServiceRequest, IAnswerOnComplete<FriendListHolder>
{
    bool GetIsReady();
    void SetIsReady( bool isReady );
}
