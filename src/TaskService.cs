/*
 * Wraps a service request as a task. Execute clears the previous outcome and runs the request, and
 * the answer callbacks set isDone, storing a ServiceBehaviour on failure and, in the generic form,
 * the result on success.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

public class TaskService : ITask
{
    public ServiceBehaviour behaviour;
    public bool isDone { get; protected set; }
    /// <summary>
    /// Success means no failure behaviour was recorded, so this also reads true before the request
    /// completes.
    /// </summary>
    public bool succeeded { get { return behaviour == null; } }

    protected IServiceRequest _service;

    public TaskService(IAnswerOnComplete service) : this(service as IServiceRequest)
    {
        service.SetAnswer(new ServiceAnswer(delegate()
        {
            isDone = true;
        }, delegate(ServiceBehaviour _behaviour)
        {
            behaviour = _behaviour;
            isDone = true;
        }));
    }

    protected TaskService(IServiceRequest service)
    {
        _service = service;
    }

    public virtual void Execute()
    {
        // Resetting before running lets the same task execute again without a stale outcome.
        behaviour = null;
        isDone = false;
        _service.Execute();
    }
}

public class TaskService<T> : TaskService
{
    public T result;

    public TaskService(IAnswerOnComplete<T> service) : base(service as IServiceRequest)
    {
        service.SetAnswer(new ServiceAnswer<T>(delegate(T o)
        {
            result = o;
            isDone = true;
        }, delegate(ServiceBehaviour _behaviour)
        {
            behaviour = _behaviour;
            isDone = true;
        }));

        _service = (IServiceRequest)service;
    }

    public override void Execute()
    {
        result = default(T);
        base.Execute();
    }
}
