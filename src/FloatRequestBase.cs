using Svelto.ServiceLayer;

/// <summary>
/// Sends a float value; answers whether the server took it.
/// </summary>
internal interface FloatRequestBase : IServiceRequest<float>, IAnswerOnComplete<bool>
{
}
