namespace Svelto.SignalChain
{
    /// <summary>
    /// A component that takes the messages a signal chain sends it.
    /// </summary>
    public interface IChainListener
    {
        void Listen(object message);
    }

    /// <summary>
    /// The listener at the top of a chain: bubbled messages stop at it, and it decides what to
    /// broadcast down again. A root with no Listen of its own lets them stop there.
    /// </summary>
    public interface IChainRoot : IChainListener
    {
        void IChainListener.Listen(object message)
        {
        }
    }
}
