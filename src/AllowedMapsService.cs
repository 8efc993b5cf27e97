/*
 * Loads the maps allowed in the current custom game session's mode and serves them as an
 * observable list of map-key and display-name pairs. WaitForService(ready, started) runs
 * RunRequestRoutine on the TaskRunner. That routine yields the inner WaitForService enumerator and
 * then reads its Current, which is the last value the inner routine yielded: null on success, or
 * the failed request's behaviour. On null it calls ready and RaiseChanged; otherwise it passes the
 * behaviour on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Services.Web;
using Svelto.ServiceLayer;

internal sealed class AllowedMapsService : ObservableDataSource
{
	private IServiceRequestFactory requestFactory;

	/// <summary>
	/// Replaced with a new list on each successful load rather than cleared in place.
	/// </summary>
	private List<StringPair> maps = new List<StringPair>();

	public AllowedMapsService(IServiceRequestFactory requestFactory)
	{
		this.requestFactory = requestFactory;
	}

	/// <summary>
	/// Only collection 0 exists; any other collection index reports zero items.
	/// </summary>
	public override int GetCount(int mapCollection)
	{
		if (mapCollection == 0)
		{
			return maps.Count;
		}
		return 0;
	}

	/// <summary>
	/// Returns default(T) for any T other than StringPair and for an index outside 0..Count-1,
	/// instead of throwing.
	/// </summary>
	public override T GetData<T>(int index, int mapCollection)
	{
		if (typeof(T) == typeof(StringPair))
		{
			if (index < 0 || index >= maps.Count)
			{
				return default(T);
			}
			StringPair value = maps[index];
			return (T)Convert.ChangeType(value, typeof(T));
		}
		return default(T);
	}

	public override void WaitForService(Action ready, Action<ServiceBehaviour> webServiceStarted)
	{
		TaskRunner.Instance.Run(RunRequestRoutine(ready, webServiceStarted));
	}

	public IEnumerator RunRequestRoutine(Action ready, Action<ServiceBehaviour> webServiceStarted)
	{
		IEnumerator request = WaitForService();
		yield return request;
		object result = request.Current;
		if (result == null)
		{
			ready();
			RaiseChanged();
		}
		else
		{
			webServiceStarted(result as ServiceBehaviour);
		}
	}

	/// <summary>
	/// Sends the allowed-maps request, then the session request. If either one fails, its behaviour
	/// is yielded as the last value and the routine stops, leaving maps unchanged.
	/// </summary>
	public override IEnumerator WaitForService()
	{
		AllowedMapsRequest allowedMapsRequest = requestFactory.Create<AllowedMapsRequest>();
		TaskService<CustomGamesAllowedMapsData> allowedMapsTask = new TaskService<CustomGamesAllowedMapsData>(allowedMapsRequest);
		yield return allowedMapsTask;
		if (!allowedMapsTask.succeeded)
		{
			yield return allowedMapsTask.behaviour;
			yield break;
		}
		CustomGameSessionRequest sessionRequest = requestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
		yield return sessionTask;
		if (!sessionTask.succeeded)
		{
			yield return sessionTask.behaviour;
			yield break;
		}
		if (sessionTask.succeeded && allowedMapsTask.succeeded)
		{
			Dictionary<GameModeType, List<string>> dictionary = new Dictionary<GameModeType, List<string>>();
			// Modes with an empty map list are dropped, so they are handled like a mode that is
			// missing.
			foreach (KeyValuePair<GameModeType, List<string>> allowedMap in allowedMapsTask.result.AllowedMaps)
			{
				if (allowedMap.Value.Count > 0)
				{
					dictionary.Add(allowedMap.Key, allowedMap.Value);
				}
			}
			maps = new List<StringPair>();
			// With no session, maps stays a new empty list and no change is raised here.
			if (sessionTask.result.session != null)
			{
				string text = sessionTask.result.session.properties[StringLookup.Lookup(1458756347)];
				// Enum.Parse is case-sensitive here, and text that names no GameModeType throws.
				GameModeType key = (GameModeType)Enum.Parse(typeof(GameModeType), text, false);
				if (dictionary.ContainsKey(key))
				{
					foreach (string item in dictionary[key])
					{
						// Map ids with no entry in MapNameStrings are skipped, so the list can be
						// shorter than the mode's map list.
						if (allowedMapsTask.result.MapNameStrings.ContainsKey(item))
						{
							string text2 = allowedMapsTask.result.MapNameStrings[item];
							StringPair item2 = new StringPair(item, StringTableBase<StringTable>.Instance.GetString(text2));
							maps.Add(item2);
						}
					}
				}
				else
				{
					maps = new List<StringPair>();
				}
				RaiseChanged();
			}
		}
		yield return null;
	}
}
