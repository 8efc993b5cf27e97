using Svelto.ServiceLayer;

/// <summary>
/// Loads the texture that a labelled key names.
/// </summary>
interface ServiceRequestBase : IServiceRequest<LabeledValue>, IAnswerOnComplete<UnityEngine.Texture2D>
{
}
