using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The top bar of build mode, shown in place of the hub's top bar while building.
	/// </summary>
	internal sealed class TopBarBuildMode : MonoBehaviour
	{
		public void Build()
		{
			Hide();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
