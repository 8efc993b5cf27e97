/*
 * Reports how many clan members are both online and active. It runs a request from the service
 * context and counts the members in the answer. GetCount returns 1 after a success and 0
 * otherwise, whatever the index. GetData returns the count as text only when asked for a string;
 * any other type gets its default. Counts are recomputed from scratch on each answer or
 * UpdateFromItems call.
 */
using System;
using System.Collections;
using Svelto.ServiceLayer;

internal sealed class ServiceRequestHandler : BrawlInfo
{
	bool _succeeded;
	ServiceContext _serviceContext;
	int _onlineCount;

	public ServiceRequestHandler(ServiceContext serviceContext)
	{
		_serviceContext = serviceContext;
	}

	public int GetCount(int index)
	{
		if (_succeeded)
		{
			return 1;
		}
		return 0;
	}

	public T GetData<T>(int first, int second)
	{
		T result = default(T);
		if (typeof(T) == typeof(string))
		{
			result = (T)Convert.ChangeType(_onlineCount.ToString(), typeof(T));
		}
		return result;
	}

	/// <summary>
	/// Coroutine wrapper: yields one frame at a time until either callback sets done, then ends. On
	/// failure it logs a message and the count stays unchanged.
	/// </summary>
	public IEnumerator Initialize()
	{
		bool done = false;

		Initialize(() =>
		{
			done = true;
			_succeeded = true;
		}, behaviour =>
		{
			Utility.Console.Log(StringLookup.Lookup(1458706926) + GetType().Name);
			done = true;
			_succeeded = false;
		});

		while (!done)
		{
			yield return null;
		}
	}

	public void Initialize(Action onSuccess, Action<ServiceBehaviour> onFailure)
	{
		ISaveRequest request = ((IServiceRequestFactory)_serviceContext).Create<ISaveRequest>();
		((IAnswerOnComplete<ClanDataAnswer>)request).SetAnswer(new ServiceAnswer<ClanDataAnswer>(answer => OnAnswer(answer, onSuccess), behaviour => onFailure(behaviour))).Execute();
	}

	void OnAnswer(ClanDataAnswer answer, Action onComplete)
	{
		ClanMemberEntry[] members = answer.members;
		CountOnline(members);
		onComplete();
	}

	public void UpdateFromItems(ClanMemberEntry[] items)
	{
		CountOnline(items);
	}

	/// <summary>
	/// Example: of 3 members, 2 are online but only 1 is Active, giving a count of 1.
	/// </summary>
	void CountOnline(ClanMemberEntry[] items)
	{
		_onlineCount = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].IsOnline() && items[i].GetStatus() == ItemState2.Active)
			{
				_onlineCount++;
			}
		}
	}
}
