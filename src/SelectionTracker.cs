/*
 * Tracks a set of player ids and a name table whose values all start as false; registering a name
 * again resets its value to false. Unregister removes the id and the name, then raises Removed
 * with the id even if it was never registered. The getters return the live collections, not
 * copies.
 */
using System.Collections.Generic;

internal sealed class SelectionTracker
{
	public System.Action<int> Removed = delegate (int _photonPlayerId) { };

	public void Register(int _playerPhotonId, string _playerName)
	{
		this.m_PhotonPlayerIds.Add(_playerPhotonId);
		this.m_PlayerNames[_playerName] = false;
	}

	public void Unregister(int _playerPhotonId, string _playerName)
	{
		this.m_PhotonPlayerIds.Remove(_playerPhotonId);
		this.m_PlayerNames.Remove(_playerName);
		this.Removed(_playerPhotonId);
	}

	public bool Contains(int _playerPhotonId) { return this.m_PhotonPlayerIds.Contains(_playerPhotonId); }

	public ICollection<int> GetIds() { return this.m_PhotonPlayerIds; }

	public Dictionary<string, bool> GetNames() { return this.m_PlayerNames; }

	HashSet<int> m_PhotonPlayerIds = new HashSet<int>();
	Dictionary<string, bool> m_PlayerNames = new Dictionary<string, bool>();
}
