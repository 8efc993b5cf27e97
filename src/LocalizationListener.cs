/*
 * Relays each Localization.onLocalize notification to localizeCallback. It subscribes once
 * dependencies are injected and unsubscribes on framework destruction.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class LocalizationListener : IWaitForFrameworkDestruction, IInitialize
{
    public Action localizeCallback;

    void IInitialize.OnDependenciesInjected()
    {
        Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Combine((Delegate)Localization.onLocalize, (Delegate)new Localization.OnLocalizeNotification(this.OnLocalize));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Removing a freshly made delegate works because delegates with the same target and method
        // compare equal.
        Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Remove((Delegate)Localization.onLocalize, (Delegate)new Localization.OnLocalizeNotification(this.OnLocalize));
    }

    public void OnLocalize()
    {
        this.localizeCallback();
    }
}
