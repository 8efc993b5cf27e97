namespace Robocraft.GUI
{
    /// <summary>
    /// Hands the index of each choice in the pop-up list to its ClanTypePopUpController.
    /// </summary>
    internal sealed class GenericPopUpListComponentView : GenericComponentViewBase
    {
        public UIPopupList popUpList;

        private void Awake()
        {
            EventDelegate.Add(popUpList.onChange, new EventDelegate.Callback(OnSelectionChanged));
        }

        public void SetCurrentSelection(string selection)
        {
            popUpList.value = selection;
        }

        private void OnSelectionChanged()
        {
            (component as ClanTypePopUpController).OnClanTypeSelected(popUpList.items.IndexOf(popUpList.value));
        }
    }
}
