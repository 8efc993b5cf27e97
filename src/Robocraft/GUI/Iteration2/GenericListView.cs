using UnityEngine;

namespace Robocraft.GUI.Iteration2
{
    /// <summary>
    /// The view of a list: its presenter creates one item from the template a data entry, under
    /// the items parent, and asks the view to lay them out.
    /// </summary>
    internal sealed class GenericListView : MonoBehaviour
    {
        public GameObject itemTemplate;

        public Transform itemsParent;

        public UITable table;

        private ListItemsPresenter presenter;

        public void SetPresenter(ListItemsPresenter listPresenter)
        {
            presenter = listPresenter;
        }

        public Transform GetItemsParent()
        {
            return itemsParent != null ? itemsParent : transform;
        }

        public void Layout()
        {
            if (table != null)
            {
                table.Reposition();
            }
        }

        private void OnEnable()
        {
            if (presenter != null)
            {
                presenter.Refresh();
            }
        }
    }
}
