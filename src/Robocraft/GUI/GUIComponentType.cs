/*
 * Lists ten GUI component kinds, implicitly numbered from List at 0 through ProgressBar at 9.
 */
namespace Robocraft.GUI
{
    public enum GUIComponentType
    {
        List,
        TextEntry,
        TextLabel,
        Image,
        ExpandeableList,
        Button,
        PopUpList,
        Slider,
        TickBox,
        ProgressBar,
    }
}
