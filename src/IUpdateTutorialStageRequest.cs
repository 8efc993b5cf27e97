using Svelto.ServiceLayer;

/// <summary>
/// Sets the player's tutorial stage; answers whether the server took it.
/// </summary>
interface IUpdateTutorialStageRequest : IServiceRequest<ItemIndex2>, IAnswerOnComplete<bool>
{
}
