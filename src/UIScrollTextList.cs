/*
 * Scrolls the text list on mouse wheel input.
 */
using UnityEngine;

internal class UIScrollTextList : MonoBehaviour
{
	 public BetterUITextList textList;

	 private void Awake()
	 {
	 }

	 private void OnScroll(float delta)
	 {
		 var m = textList.GetScrollHeight();

		 // A zero scroll height would mean dividing by zero, so nothing scrolls then.
		 if (m != 0)
		 {
			// The delta is converted to a distance in lines, then to a fraction of the scroll
			// height.
			delta *= textList.GetLineHeight();
			textList.scrollValue -= (delta / m);
		 }
	 }
}
