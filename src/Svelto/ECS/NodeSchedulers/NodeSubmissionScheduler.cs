using System;

namespace Svelto.ECS.NodeSchedulers
{
    /// <summary>
    /// Decides when an engines root hands the nodes built since the last time to the engines: the
    /// root gives its submission once, and the scheduler calls it whenever it is time.
    /// </summary>
    public abstract class NodeSubmissionScheduler
    {
        public abstract void Schedule(Action submitNodes);
    }
}
