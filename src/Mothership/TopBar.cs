using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The bar at the top of the hub's screens; the top-bar screen shows and hides it and picks its
	/// style for the screen on show.
	/// </summary>
	internal sealed class TopBar : MonoBehaviour
	{
		private TopBarStyle style = TopBarStyle.Default;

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

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		/// <summary>
		/// OffScreen hides the bar; SameAsPrevious keeps the style it has.
		/// </summary>
		public void SetDisplayStyle(TopBarStyle newStyle)
		{
			if (newStyle == TopBarStyle.SameAsPrevious)
			{
				return;
			}
			style = newStyle;
			gameObject.SetActive(style != TopBarStyle.OffScreen);
		}
	}
}
