/*
 * Declares how a UI element anchors beneath a UIRect, either given directly or supplied by a
 * source.
 */
using UnityEngine;

public interface IAnchorUISource
{
	UIRect GetAnchorSource();
}

public interface IAnchorableUIElement
{
	void AnchorThisElementUnder(IAnchorUISource source);
	void AnchorThisElementUnder(UIRect anchor);
	void ReparentOnly(Transform parent);
}
