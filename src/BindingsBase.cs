using System;
using System.Collections.Generic;

/// <summary>
/// Pairs each event interface with a handler of its events: Bind makes one handler of the given
/// type for the event interface, and GetHandlers gives every pair. A later Bind for the same event
/// replaces the earlier handler.
/// </summary>
internal abstract class BindingsBase : IBindingsContract
{
	readonly Dictionary<Type, IEventSource> _handlers = new Dictionary<Type, IEventSource>();

	protected void Bind<TEvent, THandler>() where THandler : IEventSource, new()
	{
		_handlers[typeof(TEvent)] = new THandler();
	}

	/// <summary>
	/// The third type names the data the handler receives; the pairing is the same.
	/// </summary>
	protected void Bind<TEvent, THandler, TData>() where THandler : IEventSource, new()
	{
		_handlers[typeof(TEvent)] = new THandler();
	}

	public Dictionary<Type, IEventSource> GetHandlers()
	{
		return _handlers;
	}
}
