using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with a CooldownState once it completes.
/// </summary>
internal interface RefreshRequest : IServiceRequest, IAnswerOnComplete<CooldownState>
{
    void Execute8();
}
