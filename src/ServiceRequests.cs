using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Injected with an int before running and answers with a bool once the task completes.
/// </summary>
internal interface IRequestFinisher : IServiceRequest<int>, IAnswerOnComplete<bool>, ITask, IServiceRequest, IAbstractTask
{
	void Execute15();
}

internal interface HealthSettingsRequest : IServiceRequest, IAnswerOnComplete<AutoRegenHealthSettingsData>, ITask, IAbstractTask
{
	void Execute16();
}

internal interface IRobotValidator : IServiceRequest, IAnswerOnComplete<Services.Web.Photon.ValidateRobotForBrawlResult>, ITask, IAbstractTask
{
	void Execute17();
}
