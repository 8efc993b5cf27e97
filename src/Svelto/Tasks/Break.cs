namespace Svelto.Tasks
{
    /// <summary>
    /// Yielded by a routine to end the whole chain of routines that runs it, not only its own.
    /// </summary>
    public sealed class Break
    {
        public static readonly Break It = new Break();

        Break()
        {
        }
    }
}
