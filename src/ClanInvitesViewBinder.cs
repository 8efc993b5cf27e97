/*
 * Builds the clan invites screen from an injected factory, pool and container. Setup names the
 * item and header templates, preallocates pooled copies under those names, then builds the
 * expandable invitees list and the decline-all button. The list is handed the same names the pool
 * was keyed by. A nested context keeps the view and the binder, so the pool's create delegates can
 * make copies later.
 */
using System;
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class ClanInvitesViewBinder {
	[Inject]
	internal GuiComponentFactory ComponentFactory { get; private set; }

	[Inject]
	internal GameObjectPool InviteesPool { private get; set; }

	[Inject]
	internal IContainer Container { private get; set; }

	/// <summary>
	/// Names the templates before preallocating, because the pool keys items by template name. It
	/// preallocates 50 list items and 5 headers.
	/// </summary>
	public void Setup(ClanInvitesView view, BrawlInfo listData, BrawlInfo headerData) {
		// The pool's create delegates are bound to this context's methods, which read the view and
		// this binder from it.
		InviteesPoolContext context = new InviteesPoolContext();
		context.view = view;
		context.owner = this;
		context.view.InviteesListItemTemplate.name = StringLookup.Lookup(1458706343);
		InviteesPool.Preallocate(context.view.InviteesListItemTemplate.name, 50, new Func<GameObject>(context.CreateListItem));
		context.view.InviteesListHeaderItemTemplate.name = StringLookup.Lookup(1458706309);
		InviteesPool.Preallocate(context.view.InviteesListHeaderItemTemplate.name, 5, new Func<GameObject>(context.CreateHeaderItem));
		BuildInviteesList(context.view, listData, headerData);
		BuildDeclineAllButton(context.view);
	}

	private void BuildDeclineAllButton(ClanInvitesView view) {
		// The button is built, named and activated before it is moved under the view's own
		// transform.
		PlayerViewEntry button = ComponentFactory.BuildComponent(GUIComponentType.Button, null, view.DeclineAllButtonTemplate, true);
		button.component.SetViewName(StringLookup.Lookup(1458705475));
		button.component.Activate();
		button.view.ReparentOnly(view.gameObject.transform);
	}

	private void BuildInviteesList(ClanInvitesView view, BrawlInfo listData, BrawlInfo headerData) {
		// The view and component must be of the types cast to below; an as cast gives null
		// otherwise, and the call on it then throws.
		PlayerViewEntry list = ComponentFactory.BuildCustomComponent(StringLookup.Lookup(1458705869), listData, view.InviteesListTemplate, true);
		list.component.SetViewName(StringLookup.Lookup(1458706354));
		(list.view as GenericExpandeableListComponentView).SetListItemTemplate(view.InviteesListItemTemplate.name, view.InviteesListItemTemplate);
		(list.view as GenericExpandeableListComponentView).SetListItemHeader(view.InviteesListHeaderItemTemplate, view.InviteesListHeaderItemTemplate.name);
		(list.component as ExpandableListPresenter<ServerEndpoint>).SetHeaderData(headerData);
		((IAnchorableUIElement)list.view).AnchorThisElementUnder(view.InviteesListContainerArea.GetComponent<UIWidget>());
		// Called last, after the templates, header data and anchor are set.
		list.component.Activate();
	}

	private sealed class InviteesPoolContext {
		internal ClanInvitesView view;
		internal ClanInvitesViewBinder owner;

		internal GameObject CreateListItem() {
			return owner.InviteesPool.AddGameObjectWithInjectionInto<IGenericListEntryView>(view.InviteesListItemTemplate, owner.Container, true, true);
		}

		/// <summary>
		/// Headers are added without recycling, unlike list items, which are also injected from the
		/// container.
		/// </summary>
		internal GameObject CreateHeaderItem() {
			return owner.InviteesPool.AddGameObjectWithoutRecycle(view.InviteesListHeaderItemTemplate, true, true);
		}
	}
}
