using Svelto.ServiceLayer;

/// <summary>
/// Uploads the image bytes that it is given.
/// </summary>
internal interface IUploadPayload : IServiceRequest<byte[]>, IAnswerOnComplete
{
}
