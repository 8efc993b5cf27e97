/*
 * Groups a game object with its component and view so the three can be stored and passed together.
 */
using UnityEngine;

internal struct PlayerViewEntry
{
	public GameObject gameObject;
	public ComponentBase2 component;
	public ComponentView view;

	public PlayerViewEntry(GameObject gameObject, ComponentBase2 component, ComponentView view)
	{
		this.gameObject = gameObject;
		this.component = component;
		this.view = view;
	}
}
