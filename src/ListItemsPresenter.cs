/// <summary>
/// Keeps a pool of spawned list items in step with a BrawlInfo source. Refresh grows the pool
/// through the item factory, hides surplus items, and gives each used item the source and its
/// indices before laying out the list. The list view, data source and item factory must all be set
/// before Refresh or SetItemsActive runs. A source that is also an IUiEventSource triggers Refresh
/// itself whenever it changes.
/// </summary>
internal sealed class ListItemsPresenter : IPartyItemPresenter, IInvitablePresenter {
    Robocraft.GUI.Iteration2.GenericListView listView;

    BrawlInfo dataSource;

    IListSelectionHandler itemFactory;

    System.Collections.Generic.List<IIndexSetter> items = new System.Collections.Generic.List<IIndexSetter>();

    public ListItemsPresenter() {
    }

    public void SetListView(Robocraft.GUI.Iteration2.GenericListView a) {
        this.listView = a;
    }

    public void SetDataSource(BrawlInfo a) {
        // Setting the same source again does nothing, so its handler is never added twice; the old
        // source's handler is removed before the switch.
        if (this.dataSource != a) {
            if (this.dataSource != null && this.dataSource is IUiEventSource) {
                ((IUiEventSource)this.dataSource).RemoveChangedHandler(this.Refresh);
            }

            this.dataSource = a;
            if (this.dataSource is IUiEventSource) {
                ((IUiEventSource)this.dataSource).AddChangedHandler(this.Refresh);
            }
        }
    }

    public void SetItemFactory(IListSelectionHandler a) {
        this.itemFactory = a;
    }

    internal void SetItemsActive(bool a) {
        // Only items backed by data are touched, that is the smaller of the pool size and the
        // source count.
        for (int b = UnityEngine.Mathf.Min(this.items.Count, this.dataSource.GetCount(0)), c = 0; c < b; c++) {
            IIndexSetter g = this.items[c];
            g.SetActive(a);
        }
    }

    public void SetActive(bool a) {
        ((UnityEngine.Component)this.listView).gameObject.SetActive(a);
    }

    public void Refresh() {
        // Items are never destroyed; those past the current count are deactivated and reused when
        // the count grows again.
        for (int a = this.dataSource.GetCount(0); a < this.items.Count; a++) {
            IIndexSetter b = this.items[a];
            b.SetActive(false);
        }

        UnityEngine.Transform c = this.listView.GetItemsParent();
        for (int d = this.items.Count; d < this.dataSource.GetCount(0); d++) {
            IIndexSetter g = this.itemFactory.Spawn(this.listView.itemTemplate, c);
            this.items.Add(g);
        }

        int e = 0;
        // When items are parented somewhere other than the list view itself, the secondary index
        // starts just after the view's sibling position; a view at sibling 3 gives items 4, 5, 6.
        if (((UnityEngine.Component)this.listView).transform != c) {
            e = ((UnityEngine.Component)this.listView).gameObject.transform.GetSiblingIndex() + 1;
        }

        for (int f = 0; f < this.dataSource.GetCount(0); f++) {
            IIndexSetter h = this.items[f];
            // Items take the list view's own active state, so a hidden list stays hidden after a
            // refresh.
            h.SetActive(((UnityEngine.Component)this.listView).gameObject.activeSelf);
            h.SetDataSource(this.dataSource);
            h.SetPrimaryIndex(f);
            h.SetSecondaryIndex(e + f);
            h.Refresh();
        }

        this.listView.Layout();
    }
}
