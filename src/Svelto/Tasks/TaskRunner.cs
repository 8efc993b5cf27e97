using System;
using System.Collections;
using Svelto.Tasks;

/// <summary>
/// The framework's entry point for tasks; it stands in the global namespace because its callers
/// reach it without a using of Svelto.Tasks. Run starts an enumerator on the default scheduler and
/// hands back an enumerator that another task may yield to wait for it; AllocateNewTaskRoutine
/// gives a routine that can be started, paused and stopped on any scheduler.
/// </summary>
public class TaskRunner
{
    public static TaskRunner Instance
    {
        get { return _instance ?? (_instance = new TaskRunner()); }
    }

    public ITaskRoutine AllocateNewTaskRoutine()
    {
        return new TaskRoutine(StandardSchedulers.coroutineScheduler);
    }

    public IEnumerator Run(IEnumerator task)
    {
        return RunOnSchedule(StandardSchedulers.coroutineScheduler, task);
    }

    public IEnumerator Run(Func<IEnumerator> taskGenerator)
    {
        return Run(taskGenerator());
    }

    public IEnumerator RunOnSchedule(IRunner runner, IEnumerator task)
    {
        ContinuationWrapper continuation = new ContinuationWrapper();
        runner.StartCoroutine(new PausableTask(task, null, null, continuation));

        return continuation;
    }

    public void StopAndCleanupAllDefaultSchedulerTasks()
    {
        StandardSchedulers.coroutineScheduler.StopAllCoroutines();
        StandardSchedulers.physicScheduler.StopAllCoroutines();
    }

    public static void StopDefaultSchedulerTasks()
    {
        Instance.StopAndCleanupAllDefaultSchedulerTasks();
    }

    static TaskRunner _instance;
}
