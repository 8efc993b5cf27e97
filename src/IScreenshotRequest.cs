using Svelto.ServiceLayer;

/// <summary>
/// Uploads the screenshot of a robot and answers whether the server took it.
/// </summary>
internal interface IScreenshotRequest : IServiceRequest<ItemInfo2>, IAnswerOnComplete<bool>
{
}
