using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds a GUI component on the object given, named as its object, whose messages go up to the
/// view above it: a text entry where the object has a text entry's view, a text label where it has
/// a label's, else a button (a social bar's title button, a popup's confirm button, a clan
/// search's button).
/// </summary>
internal sealed class NamedComponentInstaller : IGameObjectReceiver
{
	[Inject]
	internal GuiComponentFactory ViewFactory { private get; set; }

	public void ReceiveGameObject(GameObject gameObject)
	{
		GUIComponentType type = gameObject.GetComponent<GenericTextEntryComponentView>() != null ? GUIComponentType.TextEntry
			: gameObject.GetComponent<GenericTextLabelComponentView>() != null ? GUIComponentType.TextLabel : GUIComponentType.Button;
		PlayerViewEntry component = ViewFactory.BuildComponent(type, null, gameObject, false);
		component.component.SetViewName(gameObject.name);
		component.component.Activate();
	}
}
