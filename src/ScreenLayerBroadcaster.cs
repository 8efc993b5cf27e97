using System.Collections.Generic;

/// <summary>
/// Passes the screen layer that the screens now show to every listener, so their interface takes
/// the layer's style; a listener added later gets the current layer at once.
/// </summary>
internal sealed class ScreenLayerBroadcaster : IStateSink
{
	readonly List<IGameTimerPresenter> _listeners = new List<IGameTimerPresenter>();
	ScreenLayer _layer;

	public void SetState(ScreenLayer layer)
	{
		_layer = layer;
		for (int i = 0; i < _listeners.Count; i++)
			_listeners[i].SetStyle(layer);
	}

	public void AddStateListener(IGameTimerPresenter listener)
	{
		_listeners.Add(listener);
		listener.SetStyle(_layer);
	}

	public void RemoveStateListener(IGameTimerPresenter listener)
	{
		_listeners.Remove(listener);
	}
}
