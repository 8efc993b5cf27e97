using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the critical assets table, before the menu scene.
/// </summary>
internal interface GetCriticalAssetsRequest : IServiceRequest, IAnswerOnComplete<Dictionary<uint, uint>>
{
}
