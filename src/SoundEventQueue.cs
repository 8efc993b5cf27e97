/// <summary>
/// Plays Fabric sound events one at a time. Post plays an event at once if the last started event
/// is no longer active, and queues it otherwise. Each Tick retries only the head of the queue, and
/// a queued event is dropped once it has waited more than 30 seconds. StopAll empties the queue and
/// stops the current sound.
/// </summary>
internal sealed class SoundEventQueue : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase {
    /// <summary>
    /// The last event started. It stays set after the sound ends, and the busy check asks Fabric
    /// whether it is still active.
    /// </summary>
    private string _currentEvent;
    private System.Collections.Generic.Queue<SoundEventQueue.QueuedEvent> _pending = new System.Collections.Generic.Queue<SoundEventQueue.QueuedEvent>();
    public void Tick(float deltaTime) {
        if (_pending.Count > 0) {
            SoundEventQueue.QueuedEvent next = _pending.Peek();
            // The head leaves the queue if it plays or has expired. At most one event leaves per
            // tick, so a backlog drains one event per tick at best.
            if (TryPlay(next.name) || next.IsExpired()) {
                _pending.Dequeue();
            }
        }
    }
    public void Post(string eventName) {
        bool played = TryPlay(eventName);
        if (!played) {
            _pending.Enqueue(new SoundEventQueue.QueuedEvent(eventName));
        }
    }
    private bool TryPlay(string eventName) {
        bool busy = _currentEvent != null && Fabric.EventManager.Instance.IsEventActive(_currentEvent, (UnityEngine.GameObject)null);
        if (busy) {
            return false;
        }
        _currentEvent = eventName;
        Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.PlaySound);
        return true;
    }
    internal void StopAll() {
        _pending.Clear();
        bool active = _currentEvent != null && Fabric.EventManager.Instance.IsEventActive(_currentEvent, (UnityEngine.GameObject)null);
        if (active) {
            Fabric.EventManager.Instance.PostEvent(_currentEvent, Fabric.EventAction.StopSound);
        }
    }
    private struct QueuedEvent {
        public readonly string name;
        public readonly float queuedTime;
        public QueuedEvent(string name) {
            this.name = name;
            queuedTime = UnityEngine.Time.time;
        }
        public bool IsExpired() {
            // Example: an event queued at time 100 is kept at exactly 130 and dropped at the first
            // tick after that.
            return UnityEngine.Time.time - queuedTime > 30f;
        }
    }
}
