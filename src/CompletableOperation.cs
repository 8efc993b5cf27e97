using System;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Request usable as a task; isDone turns true on success, on failure or through Finish.
/// </summary>
internal abstract class CompletableOperation<T> : ServiceRequestBase9<T>, ITask, IAbstractTask

{
    public CompletableOperation(string name, string remote, int intention) :
        base(name, remote, intention)
    {
    }

    public bool isDone { get; private set; }

    protected override void OnCleanup()

    {
        base.OnCleanup();

        isDone = true;
    }

    protected override void FailWith(Exception exception)

    {
        base.FailWith(exception);

        isDone = true;
    }

    protected void Finish()

    {
        isDone = true;
    }
}
