/*
 * Countdown timer that measures time with DateTime.UtcNow rather than the delta passed to Update.
 * Start sets the remaining time and marks the timer running. Each Update subtracts the wall-clock
 * time since the last tick and raises finished once when the timer expires while running. It also
 * raises secondsChanged with the rounded-up remaining seconds when that value changes.
 */
using System;

internal sealed class CountdownTimer4 {
	private event Action<int> secondsChanged;

	private event Action stateChanged;

	private event Action finished;

	private DateTime lastTick;

	private bool lastExpired;

	private double remainingSeconds;

	private int lastSeconds;

	private bool paused;

	private bool running;

	public CountdownTimer4() {
		// Handlers start as empty delegates, so the events can be invoked without null checks even
		// after every added handler is removed.
		secondsChanged = IgnoreSeconds;
		stateChanged = delegate {
		};
		finished = IgnoreFinished;
		// Paired with remainingSeconds at MaxValue: Start(5) turns expiry from true to false and
		// raises stateChanged, while Start(0) raises nothing.
		lastExpired = true;
		remainingSeconds = double.MaxValue;
	}

	public void AddSecondsChanged(Action<int> handler) {
		secondsChanged += handler;
	}

	public void RemoveSecondsChanged(Action<int> handler) {
		secondsChanged -= handler;
	}

	public void AddStateChanged(Action handler) {
		stateChanged += handler;
	}

	public void RemoveStateChanged(Action handler) {
		stateChanged -= handler;
	}

	public void AddFinished(Action handler) {
		finished += handler;
	}

	public void RemoveFinished(Action handler) {
		finished -= handler;
	}

	public void Start(double seconds) {
		remainingSeconds = seconds;
		lastTick = DateTime.UtcNow;
		running = true;
		paused = false;
		bool expired = HasExpired();
		if (expired != lastExpired) {
			lastExpired = expired;
			stateChanged();
		}
	}

	public void Stop() {
		running = false;
		if (remainingSeconds > 0.0) {
			paused = true;
		}
	}

	public bool HasExpired() {
		return remainingSeconds <= 0.0 && running;
	}

	public void Update(float deltaSec) {
		if (!running && !paused) {
			return;
		}
		DateTime utcNow = DateTime.UtcNow;
		float elapsed = Convert.ToSingle((utcNow - lastTick).TotalSeconds);
		lastTick = utcNow;
		if (remainingSeconds > 0.0) {
			remainingSeconds -= elapsed;
		}
		bool expired = HasExpired();
		if (expired != lastExpired) {
			lastExpired = expired;
			if (running) {
				finished();
			}
			running = false;
			paused = false;
		}
		int seconds = GetRemainingSeconds();
		// Reports the ceiling of the remaining time, so 4.2 seconds left reports 5. Reporting
		// needs running, so nothing is sent after expiry or Stop.
		if (seconds != lastSeconds || lastSeconds == 0) {
			lastSeconds = seconds;
			if (running) {
				secondsChanged(lastSeconds);
			}
		}
	}

	public int GetRemainingSeconds() {
		return (int)Math.Ceiling(remainingSeconds);
	}

	private static void IgnoreSeconds(int seconds) {
	}

	private static void IgnoreFinished() {
	}
}
