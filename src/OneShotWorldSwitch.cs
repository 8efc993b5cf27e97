/// <summary>
/// World-switch component that stays pending until its first Execute call, with no fade, zero
/// priority and zero duration; pending is protected, so subclasses can set it again.
/// </summary>
internal class OneShotWorldSwitch : WorldComponent, Svelto.ES.Legacy.IComponent {
    protected bool pending = true;

    public OneShotWorldSwitch() {
    }

    public bool FadeIn {
        get {
            return false;
        }
    }

    public int Priority {
        get {
            return 0;
        }
    }

    public float Duration {
        get {
            return 0f;
        }
    }

    public void Execute(WorldSwitchMode a) {
        this.pending = false;
    }

    public bool IsPending() {
        return this.pending;
    }
}
