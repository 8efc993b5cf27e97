using System;
using System.Collections;
using System.Collections.Generic;
using Mothership.GUI.CustomGames;
using Svelto.ServiceLayer;

/// <summary>
/// The members of one team of the custom game session: team A is the session's active list, team
/// B its queued list. Each member is read by index and by type: the name (string), whether they
/// host the session (bool), their avatar (FlagCountMessage) and their state.
/// </summary>
internal sealed class PartyDataProvider
{
	private IServiceRequestFactory requestFactory;

	private CustomGameTeamChoice team;

	private RoomInfo session;

	private List<string> members = new List<string>();

	public PartyDataProvider(IServiceRequestFactory factory)
	{
		requestFactory = factory;
	}

	public void SetTeam(CustomGameTeamChoice team)
	{
		this.team = team;
	}

	public void ClearPlayerData()
	{
		session = null;
		members.Clear();
	}

	/// <summary>
	/// Only column 0 holds members.
	/// </summary>
	public int GetPlayerCount(int column)
	{
		return column == 0 ? members.Count : 0;
	}

	public T GetPlayerData<T>(int index, int column)
	{
		string name = members[index];
		object value = null;
		if (typeof(T) == typeof(string))
		{
			value = name;
		}
		else if (typeof(T) == typeof(bool))
		{
			value = name == session.hostName;
		}
		else if (typeof(T) == typeof(FlagCountMessage))
		{
			FlagCountMessage avatar;
			session.invitations.TryGetValue(name, out avatar);
			value = avatar;
		}
		else if (typeof(T) == typeof(PlayerQueueEntry.PlayerStatus))
		{
			value = session.playerStates[name];
		}
		return (T)value;
	}

	public IEnumerator LoadPlayerData(Action onSuccess, Action<ServiceBehaviour> onFailure)
	{
		CustomGameSessionRequest request = requestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> task = new TaskService<GameSessionSnapshot>(request);
		yield return task;
		if (!task.succeeded)
		{
			onFailure(task.behaviour);
			yield break;
		}
		members.Clear();
		session = task.result.session;
		if (session != null)
		{
			members.AddRange(team == CustomGameTeamChoice.TeamB ? session.queuedNames : session.activeNames);
		}
		onSuccess();
	}
}
