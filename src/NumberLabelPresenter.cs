/*
 * Builds a text label from the notifications box's template and binds it to a data index, then
 * names and activates it. Finally it moves the label's view under the template's parent so it
 * becomes a sibling of the template.
 */
using Mothership.GUI.Social;
using Robocraft.GUI;
using Svelto.IoC;

internal sealed class NumberLabelPresenter
{
	[Inject]
	internal GuiComponentFactory GuiFactory { get; private set; }

	public void ShowNumber(NotificationsBoxView notificationsBoxView, BrawlInfo tag, int index)
	{
		PlayerViewEntry guicomponent = this.GuiFactory.BuildComponent(GUIComponentType.TextLabel, tag, notificationsBoxView.numberLabelTemplate, true);
		((TextLabelComponentController)guicomponent.component).SetDataIndex(index);
		guicomponent.component.SetViewName(StringLookup.Lookup(1458716722));
		guicomponent.component.Activate();
		guicomponent.view.ReparentOnly(notificationsBoxView.numberLabelTemplate.transform.parent);
	}
}
