using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the number of cubes of each type that the player owns.
/// </summary>
internal interface ICubeCountRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, uint>>
{
}
