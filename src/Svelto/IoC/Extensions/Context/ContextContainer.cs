using Svelto.Context;

namespace Svelto.IoC.Extensions.Context
{
    /// <summary>
    /// A container joined to a context: every object it hands out from a binding that waits for the framework's
    /// initialization or destruction is registered with the context's notifier.
    /// </summary>
    public class ContextContainer : Container
    {
        public ContextContainer(IContextNotifer contextNotifier)
        {
            _contextNotifier = contextNotifier;
        }

        protected override void OnInstanceBuilt(object instance)
        {
            IWaitForFrameworkInitialization initializable = instance as IWaitForFrameworkInitialization;
            if (initializable != null)
                _contextNotifier.AddFrameworkInitializationListener(initializable);

            IWaitForFrameworkDestruction destructible = instance as IWaitForFrameworkDestruction;
            if (destructible != null)
                _contextNotifier.AddFrameworkDestructionListener(destructible);
        }

        readonly IContextNotifer _contextNotifier;
    }
}
