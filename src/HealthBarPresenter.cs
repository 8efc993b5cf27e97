/*
 * Keeps the health fractions of three indexed targets and drives a HUD widget for whichever one
 * UpdateView selected. The constructor subscribes OnHealthChanged to the observer, and
 * OnFrameworkDestroyed unsubscribes it with a new delegate for the same method. Health updates are
 * cached even while another index is shown, so switching index shows the latest value straight
 * away.
 */
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.Observer;
using Svelto.Observer.InterNamespace;

internal sealed class HealthBarPresenter : IWaitForFrameworkDestruction
{
    public HealthBarPresenter(IHudObserver observer)
    {
        this.observer = observer;
        ((Observer<CompactRecord, CompactRecord>)this.observer).AddAction(new ObserverAction<CompactRecord>(this.OnHealthChanged));
    }

    public void OnFrameworkDestroyed()
    {
        ((Observer<CompactRecord, CompactRecord>)this.observer).RemoveAction(new ObserverAction<CompactRecord>(this.OnHealthChanged));
    }

    internal void SetWidget(HUDBattleArenaWidget widget)
    {
        this.widget = widget;
    }

    internal void UpdateView(bool show, CapturePointState state, int index)
    {
        this.currentIndex = index;
        if (show)
        {
            // The slider is hidden in the RemoteControllableMissile state, and OnHealthChanged
            // skips widget updates in that state too.
            this.widget.sliderContainer.SetActive(state != CapturePointState.RemoteControllableMissile);
            // When the widget is hidden, the cached value is applied without animation (false)
            // before it appears. Health changes that arrived while it was hidden therefore do not
            // play out as a transition.
            if (!this.widget.gameObject.activeSelf)
            {
                this.widget.SetHealthPercent(this.healthPercents[this.currentIndex], false);
                EventManager.Instance.SetParameter(StringLookup.Lookup(1458815492), StringLookup.Lookup(1458815752), this.healthPercents[this.currentIndex], this.widget.gameObject);
            }
            // The label is rebuilt only when the state changes, so repeated calls with the same
            // state leave it as it is.
            if (this.currentState != state)
            {
                string extraInfoLabel = this.GetExtraInfoLabel(state);
                this.widget.SetExtraInfoLabel(extraInfoLabel);
                this.currentState = state;
            }
        }
        this.widget.Show(show);
    }

    private string GetExtraInfoLabel(CapturePointState state)
    {
        // LineOfSightMissile gets one label; every other state gets the second one.
        string s;
        if (state == CapturePointState.LineOfSightMissile)
        {
            s = StringLookup.Lookup(1458815598);
        }
        else
        {
            s = StringLookup.Lookup(1458815571);
        }
        string text = s;
        return StringTableBase<StringTable>.Instance.GetString(text);
    }

    private void OnHealthChanged(ref CompactRecord record)
    {
        // Fixed size of 3, so an index of 3 or more throws. Example: offset 50 with scale 100 gives
        // 0.5.
        this.healthPercents[record.index] = record.offset / record.scale;
        // Only the displayed index updates the widget and the audio parameter, here with animation
        // (true).
        if (record.index == this.currentIndex && this.currentState != CapturePointState.RemoteControllableMissile)
        {
            this.widget.SetHealthPercent(this.healthPercents[this.currentIndex], true);
            EventManager.Instance.SetParameter(StringLookup.Lookup(1458815492), StringLookup.Lookup(1458815752), this.healthPercents[this.currentIndex], this.widget.gameObject);
        }
    }

    private IHudObserver observer;

    private CapturePointState currentState;

    private HUDBattleArenaWidget widget;

    private float[] healthPercents = new float[3];

    /// <summary>
    /// At -1, no record index can match until UpdateView picks one.
    /// </summary>
    private int currentIndex = -1;
}
