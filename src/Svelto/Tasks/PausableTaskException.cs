using System;

namespace Svelto.Tasks
{
    /// <summary>
    /// What a task routine hands to its failure callback when its enumerator throws.
    /// </summary>
    public class PausableTaskException : Exception
    {
        public PausableTaskException(Exception exception) : base(exception.Message, exception)
        {
        }
    }
}
