using System;
using Svelto.Ticker.Legacy;

/// <summary>
/// The match clock: set from the server's time, it counts seconds up while it runs and tells its
/// listeners the time on every tick.
/// </summary>
internal sealed class GameTimeSource : ITickable
{
	private float time;

	private bool running;

	private Action<float> timeChanged = delegate
	{
	};

	public void SetTime(float seconds)
	{
		time = seconds;
	}

	public void StartClock()
	{
		running = true;
	}

	public void Resume()
	{
		running = true;
	}

	public float ixj()
	{
		return time;
	}

	public void ixd(Action<float> listener)
	{
		timeChanged += listener;
	}

	public void AddTimeListener(Action<float> listener)
	{
		timeChanged += listener;
	}

	public void ixe(Action<float> listener)
	{
		timeChanged -= listener;
	}

	public void Tick(float deltaSec)
	{
		if (running)
		{
			time += deltaSec;
			timeChanged(time);
		}
	}
}
