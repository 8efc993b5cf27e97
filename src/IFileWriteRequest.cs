using Svelto.ServiceLayer;

/// <summary>
/// Writes the injected bytes and answers with them.
/// </summary>
internal interface IFileWriteRequest : IServiceRequest<byte[]>, IAnswerOnComplete<byte[]>, IServiceRequest
{
}
