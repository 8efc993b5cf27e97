using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds a GUI button on the object given, named as its object, whose click goes up to the view
/// above it: a social bar's title button (friends or clans), the confirm and cancel buttons of a
/// popup menu.
/// </summary>
internal sealed class NamedButtonInstaller : IGameObjectReceiver
{
	[Inject]
	internal GuiComponentFactory ViewFactory { private get; set; }

	public void ReceiveGameObject(GameObject gameObject)
	{
		PlayerViewEntry button = ViewFactory.BuildComponent(GUIComponentType.Button, null, gameObject, false);
		button.component.SetViewName(gameObject.name);
		button.component.Activate();
	}
}
