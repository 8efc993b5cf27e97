/*
 * Inject stores its argument as a ByteValueSerializer, or null if it is another type, and returns
 * the command for chaining. Execute copies the stored value into an int and dispatches it by
 * reference.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ValueDispatchCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
	internal IntObservable2 Dispatcher { private get; set; }

	ByteValueSerializer _value;

	public void Execute()
	{
		int value = _value.value;
		Dispatcher.Dispatch(ref value);
	}

	public IDispatchableCommand Inject(object spawnObjectRequest)
	{
		_value = spawnObjectRequest as ByteValueSerializer;
		return this;
	}
}
