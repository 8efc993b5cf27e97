/*
 * Provides a click broadcaster, and a lazily created locator that fetches or attaches components
 * on the object tagged MainThread.
 */
using UnityEngine;
using System;

internal sealed class GameObjectBroadcaster2
{
	/// <summary>
	/// Starts with an empty delegate, so NotifyClicked can invoke it with no listeners and without
	/// a null check.
	/// </summary>
	private event Action<GameObject> Invoke = delegate { };

	public GameObjectBroadcaster2()
	{

	}

	public void AddClickListener(Action<GameObject> methodToExecute)
	{
		Invoke += methodToExecute;
	}

	public void RemoveClickListener(Action<GameObject> methodToCancel)
	{
		Invoke -= methodToCancel;
	}

	public void NotifyClicked(GameObject clickedObject)
	{
		Invoke(clickedObject);
	}
}

internal sealed class SingletonComponentLocator
{
	GameObject m_MainThreadInvoker;

	static SingletonComponentLocator m_Instance;

	public SingletonComponentLocator()
	{

	}

	public T GetOrAddComponent<T>() where T : Component
	{
		if (m_MainThreadInvoker != null)
		{
			T t = m_MainThreadInvoker.GetComponent<T>();
			if (t != null)
			{
				return t;
			}
			return m_MainThreadInvoker.AddComponent<T>();
		}
		Utility.Console.LogWarning("ITHere was no game object found by tag");
		return default(T);
	}

	public static SingletonComponentLocator GetInstance()
	{
		// Unity's == reports a destroyed object as null, so losing the tagged object triggers a
		// fresh lookup on the next call.
		if (m_Instance == null || m_Instance.m_MainThreadInvoker == null)
		{
			CreateInstance();
		}
		return m_Instance;
	}

	static void CreateInstance()
	{
		m_Instance = new SingletonComponentLocator();
		// If no object carries the tag, this stores null; GetOrAddComponent then logs a warning
		// and returns null.
		GameObject gameObject = GameObject.FindGameObjectWithTag("MainThread");
		m_Instance.m_MainThreadInvoker = gameObject;
	}
}
