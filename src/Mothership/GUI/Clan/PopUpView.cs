using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// The pop-up of the clan screen, bound to its controller when it is built.
	/// </summary>
	internal sealed class PopUpView : MonoBehaviour
	{
		private ClanPopUpController controller;

		public void InjectController(ClanPopUpController popUpController)
		{
			controller = popUpController;
		}
	}
}
