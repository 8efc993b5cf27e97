/*
 * Names the kinds of GUI component message, covering data refresh, list paging, clicks, text
 * entry, focus, visibility, tick box and slider events; values are implicit from 0, so inserting
 * an entry shifts every later number.
 */
namespace Robocraft.GUI
{
    public enum MessageType
    {
        RefreshData,
        NextListPage,
        PreviousListPage,
        ButtonClicked,
        TextEntrySubmitted,
        ButtonWithinListClicked,
        Disable,
        Enable,
        Show,
        Hide,
        TextEntryChanged,
        OnFocus,
        OnUnfocus,
        SetData,
        PopUpListChanged,
        SetScroll,
        UpdateView,
        SetFocus,
        SetUnfocus,
        MouseEnter,
        MouseLeave,
        TickBoxSet,
        TickBoxCleared,
        SliderValueAdjusting,
        SliderValueConfirmed,
    }
}
