using Svelto.ServiceLayer;

/// <summary>
/// Logs the player in to the chat server.
/// </summary>
internal interface ILoginRequest : IServiceRequest<LogEntry>
{
}
