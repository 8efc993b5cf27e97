/*
 * Loads the game modes that have custom-game maps and exposes them as a one-section list data
 * source. WaitForService fetches the allowed maps, keeps only modes with at least one map and
 * raises a change. The callback overload runs that routine on the task runner and reads its last
 * yielded value to choose success or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Services.Web;
using Svelto.ServiceLayer;

internal sealed class GameModeMapsLoader : ObservableDataSource
{
	public GameModeMapsLoader(IServiceRequestFactory requestFactory)
	{
		this.requestFactory = requestFactory;
	}

	public override int GetCount(int i)
	{
		// Only section 0 has rows; before a successful load the dictionary is empty, so this
		// returns 0.
		if (i == 0)
		{
			return this.allowedMaps.Count;
		}
		return 0;
	}

	public override T2 GetData<T2>(int i, int columnIndex)
	{
		if (typeof(T2) != typeof(GameModeType))
		{
			return default(T2);
		}
		if (i < 0 || i >= this.allowedMaps.Count)
		{
			return default(T2);
		}
		// Walks the enumerator to position i; for example, i = 2 calls MoveNext three times and
		// returns the third key.
		IEnumerator enumerator = this.allowedMaps.GetEnumerator();
		enumerator.MoveNext();
		for (int j = 0; j < i; j++)
		{
			enumerator.MoveNext();
		}
		return (T2)((object)Convert.ChangeType(((KeyValuePair<GameModeType, List<string>>)enumerator.Current).Key, typeof(T2)));
	}

	public override void WaitForService(Action onComplete, Action<ServiceBehaviour> onFailure)
	{
		TaskRunner.Instance.Run(this.BuildLoadRoutine(onComplete, onFailure));
	}

	public IEnumerator BuildLoadRoutine(Action myOnComplete, Action<ServiceBehaviour> myOnFailure)
	{
		IEnumerator routine = this.WaitForService();
		yield return routine;
		object currentItem = routine.Current;
		// The inner routine ends by yielding null on success and the ServiceBehaviour on failure,
		// so that last value picks the callback.
		if (currentItem == null)
		{
			myOnComplete();
			this.RaiseChanged();
		}
		else
		{
			myOnFailure(currentItem as ServiceBehaviour);
		}
	}

	public override IEnumerator WaitForService()
	{
		AllowedMapsRequest requestWebService = this.requestFactory.Create<AllowedMapsRequest>();
		TaskService<CustomGamesAllowedMapsData> customGamesAllowedMapsTask = new TaskService<CustomGamesAllowedMapsData>(requestWebService);
		yield return customGamesAllowedMapsTask;
		if (!customGamesAllowedMapsTask.succeeded)
		{
			yield return customGamesAllowedMapsTask.behaviour;
			yield break;
		}
		this.allowedMaps = new Dictionary<GameModeType, List<string>>();
		foreach (KeyValuePair<GameModeType, List<string>> keyValuePair in customGamesAllowedMapsTask.result.AllowedMaps)
		{
			if (keyValuePair.Value.Count > 0)
			{
				this.allowedMaps.Add(keyValuePair.Key, keyValuePair.Value);
			}
		}
		this.RaiseChanged();
		yield return null;
	}

	private IServiceRequestFactory requestFactory;

	private Dictionary<GameModeType, List<string>> allowedMaps = new Dictionary<GameModeType, List<string>>();
}
