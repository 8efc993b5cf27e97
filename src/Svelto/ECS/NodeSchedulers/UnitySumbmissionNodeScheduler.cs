using System;
using UnityEngine;

namespace Svelto.ECS.NodeSchedulers
{
    /// <summary>
    /// Submits the nodes once a frame, at the end of it: an object of the scene calls the
    /// submission from its late update, and goes with the scene, as the context that made the root
    /// does.
    /// </summary>
    public class UnitySumbmissionNodeScheduler : NodeSubmissionScheduler
    {
        public UnitySumbmissionNodeScheduler()
        {
            _scheduler = new GameObject("NodeSubmissionScheduler").AddComponent<Scheduler>();
        }

        public override void Schedule(Action submitNodes)
        {
            _scheduler.onTick += submitNodes;
        }

        sealed class Scheduler : MonoBehaviour
        {
            internal Action onTick;

            void LateUpdate()
            {
                if (onTick != null)
                    onTick();
            }
        }

        readonly Scheduler _scheduler;
    }
}
