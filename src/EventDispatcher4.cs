using System;

/// <summary>
/// A hub through which a presenter listens to the events of a service's connection: each
/// Subscribe reaches the router's listener of that event type, and the loaded and unloaded
/// listeners hear the connection start and stop.
/// </summary>
internal interface EventDispatcher4 : IDisposable
{
	bool IsReady();

	void AddLoaded(Action listener);

	void RemoveLoaded(Action listener);

	void AddUnloaded(Action listener);

	void RemoveUnloaded(Action listener);

	void Subscribe<TListener>(Action onEvent, Action<Exception> onError = null) where TListener : IEventCodeProvider;

	void Subscribe<TListener, TData>(Action<TData> onEvent, Action<Exception> onError = null) where TListener : IDataReceiver<TData>;

	void Subscribe<TListener, TData1, TData2>(Action<TData1, TData2> onEvent, Action<Exception> onError = null) where TListener : IClanEventHandlerTyped<TData1, TData2>;

	void RaiseLoaded();

	void RaiseUnloaded();

	void Listen<TListener>(Action onEvent, Action<Exception> onError = null) where TListener : IEventCodeProvider { Subscribe<TListener>(onEvent, onError); }

	void Listen<TListener, TData>(Action<TData> onEvent, Action<Exception> onError = null) where TListener : IDataReceiver<TData> { Subscribe<TListener, TData>(onEvent, onError); }

	void Register<TListener, TData>(Action<TData> onEvent, Action<Exception> onError = null) where TListener : IDataReceiver<TData> { Subscribe<TListener, TData>(onEvent, onError); }

	void AddListener<TListener, TData>(Action<TData> onEvent, Action<Exception> onError = null) where TListener : IDataReceiver<TData> { Subscribe<TListener, TData>(onEvent, onError); }

	void AddOnLocalProfileUpdated<TListener, TData1, TData2>(Action<TData1, TData2> onEvent, Action<Exception> onError = null) where TListener : IClanEventHandlerTyped<TData1, TData2> { Subscribe<TListener, TData1, TData2>(onEvent, onError); }








}
