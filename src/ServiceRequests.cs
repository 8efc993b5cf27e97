/*
 * Service request interfaces that are also Svelto tasks answering on completion; two of them add
 * ClearCache.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IRequestFinisher : IServiceRequest<int>, IAnswerOnComplete<bool>, ITask, IServiceRequest, IAbstractTask
{
	void __n8030955b610e81817b017aa5();
}

internal interface HealthSettingsRequest : IServiceRequest, IAnswerOnComplete<AutoRegenHealthSettingsData>, ITask, IAbstractTask
{
	void ClearCache();
}

internal interface IRobotValidator : IServiceRequest, IAnswerOnComplete<Services.Web.Photon.ValidateRobotForBrawlResult>, ITask, IAbstractTask
{
	void ClearCache();
}
