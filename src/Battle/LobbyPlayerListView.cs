using UnityEngine;

namespace Battle
{
	/// <summary>
	/// The list of the players of a battle on its loading screen; the lobby waits until it is
	/// open.
	/// </summary>
	internal sealed class LobbyPlayerListView : MonoBehaviour
	{
		public bool IsOpen()
		{
			return gameObject.activeInHierarchy;
		}
	}
}
