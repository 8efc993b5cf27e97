/*
 * Sets up the friend list UI from templates on a FriendListView. SetupFriendList first renames the
 * item and header templates and preallocates pooled copies under those names, then builds an
 * add-friend button and an expandable list component bound to the model. The list is given the
 * same template names, so it draws from the pooled copies. Header data comes from the filter
 * state.
 */
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class FriendListController : IGameObjectReceiver
{
    private GuiComponentFactory _factory;
    private GameObjectPool _pool;
    private IContainer _container;

    [Inject]
    internal GuiComponentFactory Factory
    {
        get { return _factory; }
        private set { _factory = value; }
    }

    [Inject]
    internal GameObjectPool Pool
    {
        private get { return _pool; }
        set { _pool = value; }
    }

    [Inject]
    internal IContainer Container
    {
        private get { return _container; }
        set { _container = value; }
    }

    public void SetupFriendList(FriendListView view, FriendListModel model, FriendFilterState filter)
    {
        // The template's name serves as the pool key, so it is set before Preallocate and reused
        // later by SetListItemTemplate.
        view.FriendListItemTemplate.name = StringLookup.Lookup(1458711144);
        // 200 item copies are preallocated, each created with injection from the container into
        // IGenericListEntryView.
        Pool.Preallocate(view.FriendListItemTemplate.name, 200, () => GameObjectPoolExtensions.AddGameObjectWithInjectionInto<IGenericListEntryView>(Pool, view.FriendListItemTemplate, Container, true, true));
        view.FriendListHeaderItemTemplate.name = StringLookup.Lookup(1458711127);
        // Five header copies are preallocated, created without recycling.
        Pool.Preallocate(view.FriendListHeaderItemTemplate.name, 5, () => GameObjectPoolExtensions.AddGameObjectWithoutRecycle(Pool, view.FriendListHeaderItemTemplate, true, true));
        BuildFriendList(view, model, filter);
    }

    public void ReceiveGameObject(GameObject gameObject)
    {
        // Only logs an error; received objects are not used.
        Utility.Console.LogError(StringLookup.Lookup(1458711976));
    }

    private void BuildFriendList(FriendListView view, FriendListModel model, FriendFilterState filter)
    {
        PlayerViewEntry entry = Factory.BuildComponent(GUIComponentType.Button, null, view.AddFriendButton, true);
        entry.component.SetViewName(StringLookup.Lookup(1458711489));
        entry.component.Activate();
        // The button is moved under the view's own root transform.
        entry.view.ReparentOnly(view.gameObject.transform);
        // The list is a custom component keyed by FriendListViewInitializer.viewKey and backed by
        // the model.
        entry = Factory.BuildCustomComponent(FriendListViewInitializer.viewKey, model, view.FriendListTemplate, true);
        entry.component.SetViewName(StringLookup.Lookup(1458711938));
        (entry.view as GenericListComponentView).SetListItemTemplate(view.FriendListItemTemplate.name, view.FriendListItemTemplate);
        (entry.view as GenericExpandeableListComponentView).SetListItemHeader(view.FriendListHeaderItemTemplate, view.FriendListHeaderItemTemplate.name);
        (entry.component as ExpandableListPresenter<FriendEntry>).SetHeaderData(filter);
        ((IAnchorableUIElement)entry.view).AnchorThisElementUnder(view.FriendListContainerArea.GetComponent<UIWidget>());
        // The list is activated only after its templates, header data and anchor have been set.
        entry.component.Activate();
    }
}
