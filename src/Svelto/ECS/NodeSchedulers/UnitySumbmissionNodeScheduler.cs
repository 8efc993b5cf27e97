using System;
using UnityEngine;

namespace Svelto.ECS.NodeSchedulers
{
    /// <summary>
    /// Submits the nodes once a frame, at the end of it: a hidden object, kept across scene loads,
    /// calls the submission from its late update.
    /// </summary>
    public class UnitySumbmissionNodeScheduler : NodeSubmissionScheduler
    {
        public UnitySumbmissionNodeScheduler()
        {
            GameObject holder = new GameObject("NodeSubmissionScheduler");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            _scheduler = holder.AddComponent<Scheduler>();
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
