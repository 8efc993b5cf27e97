using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the clans that the player knows, by name.
/// </summary>
internal interface IClanListRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, ClanInfo>>
{
}
