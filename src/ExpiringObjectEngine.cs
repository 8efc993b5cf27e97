/*
 * Each tick this engine lowers the ping overlay's cooldown and destroys marker and ping objects
 * older than the overlay's ping lifetime. The overlay component arrives through Add and is cleared
 * by Remove. A click listener registered after injection records each clicked object with the
 * current time.
 */
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ExpiringObjectEngine : ITickable, IEngine, IInitialize
{
	private GameObjectPool _objectPool;

	private ProgressNotifier _notifier;

	private GameObjectBroadcaster2 _broadcaster;

	private PingOverlayComponent _component;

	/// <summary>
	/// Scratch list reused across calls, because a dictionary cannot be changed while it is being
	/// enumerated.
	/// </summary>
	private List<GameObject> _expiredObjects = new List<GameObject>();

	[Inject]
	private GameObjectPool ObjectPool
	{
		get
		{
			return this._objectPool;
		}
		set
		{
			this._objectPool = value;
		}
	}

	[Inject]
	private ProgressNotifier Notifier
	{
		get
		{
			return this._notifier;
		}
		set
		{
			this._notifier = value;
		}
	}

	[Inject]
	private GameObjectBroadcaster2 Broadcaster
	{
		get
		{
			return this._broadcaster;
		}
		set
		{
			this._broadcaster = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.Broadcaster.AddClickListener(delegate(GameObject clicked)
		{
			this._component.RegisterObject(clicked, Time.time);
		});
	}

	public Type[] AcceptedComponents()
	{
		return new Type[] { typeof(PingOverlayComponent) };
	}

	public void Add(IComponent component)
	{
		if (component is PingOverlayComponent)
		{
			this._component = component as PingOverlayComponent;
		}
	}

	public void Remove(IComponent component)
	{
		if (component is PingOverlayComponent)
		{
			this._component = null;
		}
	}

	public void Tick(float deltaTime)
	{
		// The cooldown is lowered only while positive, so a large deltaTime can push it below
		// zero: 0.1 minus 0.3 gives -0.2, after which it is left alone.
		if (this._component.GetCooldownTime() > 0f)
		{
			this._component.SetCooldownTime(this._component.GetCooldownTime() - deltaTime);
		}
		this.RemoveExpiredMarkers();
		this.RemoveExpiredPings();
	}

	private void RemoveExpiredPings()
	{
		Dictionary<GameObject, float> objects = this._component.GetPingTimes();
		this.RemoveExpired(objects);
	}

	private void RemoveExpiredMarkers()
	{
		Dictionary<GameObject, float> objects = this._component.GetMarkerObjects();
		this.RemoveExpired(objects);
	}

	private void RemoveExpired(Dictionary<GameObject, float> objects)
	{
		if (objects.Count > 0)
		{
			float now = Time.time;
			foreach (KeyValuePair<GameObject, float> entry in objects)
			{
				// Keys that compare equal to null, as destroyed Unity objects do, are skipped.
				// With a lifetime of 5 and a ping at time 10, the entry expires once Time.time
				// reaches 15.
				if (entry.Key != null && now - entry.Value >= this._component.GetPingLifetime())
				{
					this._expiredObjects.Add(entry.Key);
				}
			}
			if (this._expiredObjects.Count > 0)
			{
				for (int i = 0; i < this._expiredObjects.Count; i++)
				{
					GameObject expired = this._expiredObjects[i];
					objects.Remove(expired);
					UnityEngine.Object.Destroy(expired);
				}
				// Cleared so that the next dictionary starts with an empty list.
				this._expiredObjects.Clear();
			}
		}
	}
}
