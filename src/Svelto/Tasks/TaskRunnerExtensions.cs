using System.Collections;

namespace Svelto.Tasks
{
    public static class TaskRunnerExtensions
    {
        /// <summary>
        /// Runs the enumerator on the default scheduler, as TaskRunner.Instance.Run does.
        /// </summary>
        public static IEnumerator Run(this IEnumerator enumerator)
        {
            return TaskRunner.Instance.Run(enumerator);
        }
    }
}
