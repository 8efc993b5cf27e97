/*
 * Base for list data sources that expose ShieldEntry items in a single group 0. Subclasses fill
 * items and call SortItems to order them by Label. WaitForService runs BehaviourSequence on the
 * TaskRunner, which waits on the base service wait. When that wait finishes it either calls
 * onComplete and then RaiseChanged, or hands the resulting ServiceBehaviour to onBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.ServiceLayer;

internal abstract class ItemListBase : ObservableDataSource
{
	protected ServiceContext itemSource;

	protected IServiceRequestFactory requestFactory;

	protected List<ShieldEntry> items = new List<ShieldEntry>();

	public ItemListBase(ServiceContext source, IServiceRequestFactory factory)
	{
		itemSource = source;
		requestFactory = factory;
	}

	public override int GetCount(int group)
	{
		if (group == 0)
		{
			// Any group other than 0 reports zero items.
			return items.Count;
		}
		return 0;
	}

	public override T GetData<T>(int index, int group)
	{
		// Only a T equal to ShieldEntry returns an item; any other type gets default(T) after the
		// index check.
		ValidateIndex(index, group);
		T result = default(T);
		if (typeof(T) == typeof(ShieldEntry))
		{
			ShieldEntry value = items[index];
			result = (T)System.Convert.ChangeType(value, typeof(T));
		}
		return result;
	}

	public override void WaitForService(System.Action onComplete, System.Action<ServiceBehaviour> onBehaviour)
	{
		TaskRunner.Instance.Run(BehaviourSequence(onComplete, onBehaviour));
	}

	[DebuggerHidden]
	public IEnumerator BehaviourSequence(System.Action onComplete, System.Action<ServiceBehaviour> onBehaviour)
	{
		IEnumerator enumerator = WaitForService();
		yield return enumerator;
		object currentItem = enumerator.Current;
		// A null Current means the wait ended with no behaviour to handle, so listeners are
		// notified only after onComplete has run.
		if (currentItem == null)
		{
			onComplete();
			RaiseChanged();
		}
		else
		{
			onBehaviour(currentItem as ServiceBehaviour);
		}
	}

	protected static bool HasTag(string tag, GameSessionSnapshot snapshot)
	{
		if (snapshot == null || snapshot.session == null)
		{
			return false;
		}
		// A tag counts when it appears in either the active or the queued names.
		return snapshot.session.activeNames.Contains(tag) || snapshot.session.queuedNames.Contains(tag);
	}

	protected void SortItems()
	{
		items.Sort(CompareByLabel);
	}

	private static int CompareByLabel(ShieldEntry first, ShieldEntry second)
	{
		return first.Label.CompareTo(second.Label);
	}
}
