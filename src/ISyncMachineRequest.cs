using Svelto.ServiceLayer;

/// <summary>
/// Synchronises the machine data that its keys give with the server.
/// </summary>
internal interface ISyncMachineRequest : IServiceRequest<EncryptionKeys>, IAnswerOnComplete
{
}
