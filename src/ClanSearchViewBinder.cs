using Robocraft.GUI;
using Svelto.IoC;

/// <summary>
/// Binds the clan search section's view to its clan list: the list view under the section gets a
/// clan search list component (its registered adapter) fed by the clan data, with the section's
/// row template, under the name that the section's messages address.
/// </summary>
internal sealed class ClanSearchViewBinder
{
	[Inject]
	internal GuiComponentFactory ComponentFactory { private get; set; }

	public void hgb(Mothership.SearchClansView view, ClanListController clanList)
	{
		GenericListComponentView listView = view.GetComponentInChildren<GenericListComponentView>(true);
		listView.SetListItemTemplate(view.clanListItemTemplate.name, view.clanListItemTemplate);
		PlayerViewEntry list = ComponentFactory.BuildCustomComponent(StringLookup.Lookup(1458705907), clanList, listView.gameObject, false);
		list.component.SetViewName(StringLookup.Lookup(1458713494));
		list.component.Activate();
	}
}
