/*
 * Creates each of three runners on the first read of its property, stores it in a static field,
 * and returns that same instance on every later read.
 */
namespace Svelto.Tasks
{
    /// <summary>
    /// The schedulers shared by the whole program, each made on first use.
    /// </summary>
    public static class StandardSchedulers
    {
        public static IRunner coroutineScheduler
        {
            // The ?? returns the stored runner once set; the string is the name given to the
            // runner.
            get { return _coroutineScheduler ?? (_coroutineScheduler = new CoroutineMonoRunner("StandardCoroutineRunner")); }
        }

        public static IRunner physicScheduler
        {
            get { return _physicScheduler ?? (_physicScheduler = new PhysicMonoRunner("StandardPhysicRunner")); }
        }

        public static IRunner updateScheduler
        {
            get { return _updateScheduler ?? (_updateScheduler = new UpdateMonoRunner("StandardUpdateRunner")); }
        }

        static IRunner _coroutineScheduler;
        static IRunner _physicScheduler;
        static IRunner _updateScheduler;
    }
}
