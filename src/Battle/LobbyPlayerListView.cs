using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// The list of the players of a battle on its loading screen, by name; the lobby waits until it
	/// is open.
	/// </summary>
	internal sealed class LobbyPlayerListView : MonoBehaviour
	{
		private readonly Dictionary<string, WeaponSessionData> players = new Dictionary<string, WeaponSessionData>();

		public bool IsOpen()
		{
			return gameObject.activeInHierarchy;
		}

		public void PlayerJoined(string playerName, WeaponSessionData machine)
		{
			players[playerName] = machine;
		}

		public void PlayerLeft(string playerName)
		{
			players.Remove(playerName);
		}
	}
}
