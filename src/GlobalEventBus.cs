/*
 * A lazily created singleton that owns one GamePhotonProtocol and exposes it. Dispatch subscribes
 * service registrations, Publish adds typed listeners, and Registry returns the protocol as a
 * ChatServiceBase. Shutdown disconnects the protocol only if the instance was ever created.
 */
using Fabric;
using RCNetwork.Events;
using Svelto.Command;
using UnityEngine;

class GlobalEventBus
{
	static GlobalEventBus _instance;

	GamePhotonProtocol _service;

	private GlobalEventBus()
	{
		_service=new GamePhotonProtocol();
	}

	public static GlobalEventBus Instance()
	{
		if ( _instance == null )
		{
			_instance = new GlobalEventBus();
		}

		return _instance;
	}
    
    public void Dispatch(ServiceRegistration backendRequestEvent)
	{
		_service.Subscribe(backendRequestEvent);
	}

	public ChatServiceBase Registry ()
	{
		return _service;
    }

    public void Publish<TEventListener, TEventData> ( TEventData listener ) where TEventListener : IDataReceiver<TEventData>
    {
    	_service.AddListener<TEventListener, TEventData>( listener );
    }
    
	internal static void Shutdown ()
	{
		if ( _instance != null )
			_instance._service.Disconnect();
	}   
}
