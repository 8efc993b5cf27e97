using Svelto.ServiceLayer;

/// <summary>
/// Changes one setting of the custom game; answers whether it was applied or why not.
/// </summary>
interface IAdjustCustomGameConfigRequest : IServiceRequest<Services.Web.AdjustCustomGameConfigRequestDependancy>, IAnswerOnComplete<AdjustCustomGameConfigResult>
{
}
