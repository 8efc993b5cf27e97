/*
 * Runs a community item list request as a coroutine and reports the primary and secondary items to
 * the caller. Each Refresh bumps a version counter and captures the new value. A success is
 * reported only if no later Refresh or Cancel has bumped the counter since. A loading screen is
 * shown while waiting, and isLoading tracks whether a request is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ListRefreshService
{
	private IServiceRequestFactory requestFactory;

	private LoadingScreenController loadingView;

	private bool isLoading;

	private uint requestVersion;

	/// <summary>
	/// Only the latest callbacks are kept, so a run started earlier calls whichever callbacks the
	/// most recent Refresh stored.
	/// </summary>
	private Action<List<CommunityItemState>, List<CommunityItemState>> onRefreshed;

	private Action<Exception> onError;

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Inject]
	internal LoadingScreenController LoadingView
	{
		private get
		{
			return loadingView;
		}
		set
		{
			loadingView = value;
		}
	}

	public ListRefreshService()
	{
		SetLoading(false);
	}

	private void SetLoading(bool value)
	{
		isLoading = value;
	}

	public bool IsLoading()
	{
		return isLoading;
	}

	private void SetRequestVersion(uint value)
	{
		requestVersion = value;
	}

	public uint GetRequestVersion()
	{
		return requestVersion;
	}

	public void Refresh(ItemSearchFilter query, Action<List<CommunityItemState>, List<CommunityItemState>> onSuccess, Action<Exception> onFailure)
	{
		onRefreshed = onSuccess;
		onError = onFailure;
		SetLoading(true);
		uint version;
		// Example: from version 4 this call stores and captures 5. A later Cancel makes the
		// counter 6, so this run's success is dropped.
		SetRequestVersion(version = GetRequestVersion() + 1u);
		TaskRunner.Instance.Run(new Func<IEnumerator>(() => RunRefresh(query, version)));
	}

	private IEnumerator RunRefresh(ItemSearchFilter query, uint version)
	{
		List<CommunityItemState> added = new List<CommunityItemState>();
		List<CommunityItemState> removed = new List<CommunityItemState>();
		IDataBlobRequest service = RequestFactory.Create<IDataBlobRequest, ItemSearchFilter>(query);
		service.Inject(query);
		TaskService<ListResult> task = new TaskService<ListResult>(service);
		// Waits on the task while the loading screen is shown, then hides it using the same key.
		yield return new TaskWaitSequence(task, () => LoadingView.Show(StringLookup.Lookup(1458707160), false), () => LoadingView.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
		try
		{
			// Any exception from reading the result or copying its lists goes to onError rather
			// than out of the coroutine.
			ListResult result = task.result;
			// Secondary items become the second callback argument and primary items the first.
			removed.AddRange(result.secondaryItems);
			added.AddRange(result.primaryItems);
		}
		catch (Exception e)
		{
			onError(e);
			// Errors are reported whether or not the run has since been superseded.
			SetLoading(false);
			yield break;
		}
		SetLoading(false);
		if (version == GetRequestVersion())
		{
			onRefreshed(added, removed);
		}
	}

	/// <summary>
	/// Stops a pending result from being delivered by moving the version on; the running request
	/// itself is not stopped.
	/// </summary>
	public void Cancel()
	{
		SetLoading(false);
		SetRequestVersion(GetRequestVersion() + 1u);
	}
}
