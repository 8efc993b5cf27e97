using Svelto.SignalChain;

namespace Mothership
{
    /// <summary>
    /// The view above a clickable button that takes its click messages: DispatchClickMessage
    /// bubbles each click up to the nearest one.
    /// </summary>
    internal interface ButtonChainRoot : IChainRoot
    {
    }
}
