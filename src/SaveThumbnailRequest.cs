using Svelto.ServiceLayer;

/// <summary>
/// Saves a robot's thumbnail.
/// </summary>
interface SaveThumbnailRequest : IServiceRequest<ThumbnailData>
{
}
