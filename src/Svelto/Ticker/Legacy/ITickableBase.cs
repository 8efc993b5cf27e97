namespace Svelto.Ticker.Legacy
{
    /// <summary>
    /// What the tick interfaces share, so a ticker takes any of them.
    /// </summary>
    public interface ITickableBase
    {
    }
}
