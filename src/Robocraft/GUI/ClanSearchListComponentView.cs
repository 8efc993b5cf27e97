using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// The list of clans found by a search, with the button that loads more of them. The button is
    /// taken out of the list while the list's items are laid out again, and put back at its end.
    /// </summary>
    internal class ClanSearchListComponentView : GenericListComponentView
    {
        public GameObject loadMoreButton;
        public Transform listContainer;

        private Transform buttonParent;

        public void DeParentLoadMoreButton()
        {
            buttonParent = loadMoreButton.transform.parent;
            loadMoreButton.transform.parent = null;
        }

        public void MoveButtonToBottomOfList()
        {
            loadMoreButton.transform.parent = buttonParent != null ? buttonParent : listContainer;
            loadMoreButton.transform.SetAsLastSibling();
        }
    }
}
