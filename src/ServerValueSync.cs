/*
 * Holds one unsigned value fetched from a service once dependencies are injected. onLoaded
 * listeners fire on the first value and onChanged listeners on every update. SetValue and the
 * service reply compete, and whichever arrives first counts as the first load.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ServerValueSync : SyncedValueBase, IInitialize
{
	public ServerValueSync()
	{
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.RequestValues();
	}

	public void RequestValue(Action<uint> action)
	{
		// Before the first load the callback is queued and runs when the value arrives.
		if (this.values != null)
		{
			action(this.values[0]);
		}
		else
		{
			this.onLoaded += action;
		}
	}

	public void ListenForSet(Action<uint> action)
	{
		this.onChanged += action;
	}

	public void SetValue(uint newTeamsCount)
	{
		bool firstLoad = this.values == null;
		this.values = new uint[1];
		this.values[0] = newTeamsCount;
		if (firstLoad)
		{
			this.onLoaded(this.values[0]);
		}
		this.onChanged(this.values[0]);
	}

	public void AddToValue(int difference)
	{
		if (this.values != null)
		{
			// For example, 5 with a difference of -2 stores 3 and notifies change listeners;
			// before loading nothing happens.
			int num = (int)this.values[0] + difference;
			this.values[0] = (uint)num;
			this.onChanged(this.values[0]);
		}
	}

	private void RequestValues()
	{
		IServiceRequest serviceRequest = this.RequestFactory.Create<BattleIdsServiceRequest>().SetAnswer(new ServiceAnswer<uint[]>(new Action<uint[]>(this.OnValuesLoaded), new Action<ServiceBehaviour>(this.OnRequestFailed)));
		serviceRequest.Execute();
	}

	private void OnValuesLoaded(uint[] result)
	{
		// A reply after SetValue is ignored; otherwise only element 0 is used, and AddToValue(0)
		// passes it to change listeners.
		if (this.values == null)
		{
			this.values = result;
			this.onLoaded(this.values[0]);
			this.AddToValue(0);
		}
	}

	private void OnRequestFailed(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}

	private IServiceRequestFactory requestFactory;

	private Action<uint> onLoaded = delegate(uint value)
	{
	};

	private Action<uint> onChanged = delegate(uint value)
	{
	};

	private uint[] values;
}
