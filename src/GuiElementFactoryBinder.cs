using System;
using UnityEngine;

/// <summary>
/// The scene's mark on a part of the social screens: the factory type that the social screen's
/// binder creates, injects and hands this object to.
/// </summary>
internal sealed class GuiElementFactoryBinder : MonoBehaviour, GuiElementBinder
{
	public Type factoryType;

	public Type guiElementFactoryType
	{
		get { return factoryType; }
	}
}
