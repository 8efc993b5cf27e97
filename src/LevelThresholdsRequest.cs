using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the experience that each player level starts at.
/// </summary>
interface LevelThresholdsRequest : IServiceRequest, IAnswerOnComplete<IDictionary<uint, uint>>
{
}
