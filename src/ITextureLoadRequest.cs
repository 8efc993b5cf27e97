using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Loads the texture named by the injected string.
/// </summary>
internal interface ITextureLoadRequest : IServiceRequest<string>, IAnswerOnComplete<UnityEngine.Texture2D>, ITask, IServiceRequest, IAbstractTask
{
}
