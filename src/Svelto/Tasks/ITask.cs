namespace Svelto.Tasks
{
    /// <summary>
    /// Work that is done when isDone turns true.
    /// </summary>
    public interface IAbstractTask
    {
        bool isDone { get; }
    }

    /// <summary>
    /// Work that a runner starts with Execute, then waits for until isDone. Tasks are mostly
    /// service requests too, so the two share one Execute: a request that is also a task has no
    /// second one to tell apart.
    /// </summary>
    public interface ITask : IAbstractTask, Svelto.ServiceLayer.IServiceRequest
    {
    }
}
