using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with the login result; the answer is cached until ClearCache.
/// </summary>
internal interface ConnectRequest : IServiceRequest, IAnswerOnComplete<LoginResult>
{
    void ClearCache();
}
