using System.Collections.Generic;

namespace Svelto.Context
{
    /// <summary>
    /// Keeps the listeners in the order they were added; one added twice is told once. Each list
    /// is emptied when it has been notified.
    /// </summary>
    public class ContextNotifier : IContextNotifer
    {
        public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization obj)
        {
            if (_toInitialize.Contains(obj) == false)
                _toInitialize.Add(obj);
        }

        public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction obj)
        {
            if (_toDeinitialize.Contains(obj) == false)
                _toDeinitialize.Add(obj);
        }

        public void NotifyFrameworkInitialized()
        {
            // A listener may add others while it is told; those are told in the same pass.
            for (int i = 0; i < _toInitialize.Count; i++)
                _toInitialize[i].OnFrameworkInitialized();

            _toInitialize.Clear();
        }

        public void NotifyFrameworkDeinitialized()
        {
            for (int i = 0; i < _toDeinitialize.Count; i++)
                _toDeinitialize[i].OnFrameworkDestroyed();

            _toDeinitialize.Clear();
        }

        readonly List<IWaitForFrameworkInitialization> _toInitialize = new List<IWaitForFrameworkInitialization>();
        readonly List<IWaitForFrameworkDestruction> _toDeinitialize = new List<IWaitForFrameworkDestruction>();
    }
}
