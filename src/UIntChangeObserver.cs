/// <summary>
/// Observer of uint values, bound to the CapacityDispatcher passed in.
/// </summary>
internal sealed class UIntChangeObserver : global::Svelto.Observer.IntraNamespace.Observer<uint>
{
	public UIntChangeObserver(global::CapacityDispatcher dispatcher) : base(dispatcher)
	{
	}
}
