/*
 * Loads the hidden and muted flags from a service as soon as dependencies are injected, then calls
 * the registered ready callbacks. The stored data keeps muted inverted under its key, so both
 * loading and saving negate it. SetPrivacy only changes the local values; SavePrivacy sends them
 * to the service.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class PrivacySettings : IInitialize
{
	[Inject]
	public ServiceContext RequestFactory { private get; set; }

	public bool HasLoaded()
	{
		return this._hasLoaded;
	}

	public void AddReadyCallback(Action callback)
	{
		// The callbacks run only once the load completes, so a callback added after that does not
		// run for that load; HasLoaded tells whether the load already happened.
		this._onReady = (Action)Delegate.Combine(this._onReady, callback);
	}

	public void RemoveReadyCallback(Action callback)
	{
		this._onReady = (Action)Delegate.Remove(this._onReady, callback);
	}

	void IInitialize.OnDependenciesInjected()
	{
		// A failed load is only logged, so _hasLoaded stays false and no ready callback runs.
		IServiceRequest serviceRequest = this.RequestFactory.Create<GetPrivacyRequest>().SetAnswer(new ServiceAnswer<Dictionary<string, object>>(new Action<Dictionary<string, object>>(this.OnPrivacyLoaded), delegate(ServiceBehaviour behaviour)
		{
			Logger.LogError(behaviour.errorBody, null, null, null);
			Utility.Console.LogError(behaviour.errorBody);
		}));
		serviceRequest.Execute();
	}

	public bool IsHidden()
	{
		return this._isHidden;
	}

	public bool IsMuted()
	{
		return this._isMuted;
	}

	public void SetPrivacy(bool hidden, bool muted)
	{
		this._isHidden = hidden;
		this._isMuted = muted;
	}

	public void SavePrivacy()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(StringLookup.Lookup(1458766963), this._isHidden);
		// Saved inverted: for example, muted false is sent as true.
		dictionary.Add(StringLookup.Lookup(1458766932), !this._isMuted);
		// Only failures are handled; a successful save has no callback.
		IServiceRequest serviceRequest = this.RequestFactory.Create<SetPrivacyRequest, Dictionary<string, object>>(dictionary).SetAnswer(new ServiceAnswer(new Action<ServiceBehaviour>(this.OnSaveFailed)));
		serviceRequest.Execute();
	}

	private void OnPrivacyLoaded(Dictionary<string, object> data)
	{
		this._hasLoaded = true;
		// An entry that is missing or null defaults to not muted and not hidden.
		bool flag = true;
		if (data.ContainsKey(StringLookup.Lookup(1458766932)) && data[StringLookup.Lookup(1458766932)] != null)
		{
			flag = (bool)data[StringLookup.Lookup(1458766932)];
		}
		this._isMuted = !flag;
		if (data.ContainsKey(StringLookup.Lookup(1458766963)) && data[StringLookup.Lookup(1458766963)] != null)
		{
			this._isHidden = (bool)data[StringLookup.Lookup(1458766963)];
		}
		else
		{
			this._isHidden = false;
		}
		if (this._onReady != null)
		{
			this._onReady();
		}
	}

	private void OnSaveFailed(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}

	private bool _isHidden;

	private bool _isMuted;

	private bool _hasLoaded;

	private Action _onReady;
}
