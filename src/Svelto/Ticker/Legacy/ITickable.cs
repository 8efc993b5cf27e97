/*
 * Three tick contracts over a common base, for regular, late and physics updates, each given
 * elapsed seconds.
 */
namespace Svelto.Ticker.Legacy
{
    public interface ITickable : ITickableBase
    {
        void Tick(float deltaSec);
    }

    public interface ILateTickable : ITickableBase
    {
        void LateTick(float deltaSec);
    }

    public interface IPhysicallyTickable : ITickableBase
    {
        void PhysicsTick(float deltaSec);
    }
}
