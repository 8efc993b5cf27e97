using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Ticker.Legacy
{
    /// <summary>
    /// The component that ticks: each frame's update calls Tick, each physics step PhysicsTick and
    /// each frame's late update LateTick, with the time since the previous one. Tickables added or
    /// removed while ticking take effect from the next tick.
    /// </summary>
    public class TickBehaviour : MonoBehaviour
    {
        public void Add(ITickable tickable)
        {
            _ticked.Add(tickable);
        }

        public void Remove(ITickable tickable)
        {
            _ticked.Remove(tickable);
        }

        public void AddPhysic(IPhysicallyTickable tickable)
        {
            _physicallyTicked.Add(tickable);
        }

        public void RemovePhysic(IPhysicallyTickable tickable)
        {
            _physicallyTicked.Remove(tickable);
        }

        public void AddLate(ILateTickable tickable)
        {
            _lateTicked.Add(tickable);
        }

        public void RemoveLate(ILateTickable tickable)
        {
            _lateTicked.Remove(tickable);
        }

        void Update()
        {
            foreach (ITickable tickable in _ticked.ToArray())
                tickable.Tick(Time.deltaTime);
        }

        void FixedUpdate()
        {
            foreach (IPhysicallyTickable tickable in _physicallyTicked.ToArray())
                tickable.PhysicsTick(Time.fixedDeltaTime);
        }

        void LateUpdate()
        {
            foreach (ILateTickable tickable in _lateTicked.ToArray())
                tickable.LateTick(Time.deltaTime);
        }

        readonly List<ITickable> _ticked = new List<ITickable>();
        readonly List<IPhysicallyTickable> _physicallyTicked = new List<IPhysicallyTickable>();
        readonly List<ILateTickable> _lateTicked = new List<ILateTickable>();
    }
}
