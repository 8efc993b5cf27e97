using Svelto.ServiceLayer;

/// <summary>
/// Loads the prebuilt robots; the answer is cached until ClearCache.
/// </summary>
internal interface IRefreshable : IServiceRequest, IAnswerOnComplete<PrebuiltRobotsDependency>
{
	void ClearCache();
}
