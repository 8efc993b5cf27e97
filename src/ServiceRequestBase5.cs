using Svelto.ServiceLayer;

/// <summary>
/// Loads a texture from the cache, or from where the request data points.
/// </summary>
interface ServiceRequestBase5 : IServiceRequest<TextureRequestData>, IAnswerOnComplete<UnityEngine.Texture2D>
{
}
