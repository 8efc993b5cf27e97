/// <summary>
/// Thin pass-through that adds or removes callbacks as expired listeners on the injected
/// PremiumTimer, keeping no list of its own. CallbackNotifier must be injected before either method
/// is called.
/// </summary>
internal sealed class LifecycleCallbackRelay {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PremiumTimer callbackNotifier;

    [Svelto.IoC.InjectAttribute]
    internal PremiumTimer CallbackNotifier {
        private get {
            return callbackNotifier;
        }
        set {
            callbackNotifier = value;
        }
    }

    public void Subscribe(System.Action callback) {
        CallbackNotifier.AddExpiredListener(callback);
    }

    public void Unsubscribe(System.Action callback) {
        CallbackNotifier.RemoveExpiredListener(callback);
    }
}
