/*
 * Service request that answers with a CooldownState, plus one extra parameterless call.
 */
using Svelto.ServiceLayer;

internal interface RefreshRequest : IServiceRequest, IAnswerOnComplete<CooldownState>
{
    void __n8030955b610e81817b017aa5();
}
