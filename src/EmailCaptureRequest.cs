using Svelto.ServiceLayer;

/// <summary>
/// Checks the email capture state of the account at login.
/// </summary>
internal interface EmailCaptureRequest : IServiceRequest, IAnswerOnComplete
{
}
