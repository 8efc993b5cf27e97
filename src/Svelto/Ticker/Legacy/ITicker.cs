/*
 * Registers or unregisters any tick-capable object by its shared base type.
 */
namespace Svelto.Ticker.Legacy
{
    public interface ITicker
    {
        void Add(ITickableBase tickable);
        void Remove(ITickableBase tickable);
    }
}
