/*
 * Names four popup menu kinds, implicitly numbered from Clan at 0 to CustomGameParty at 3.
 */
namespace Robocraft.GUI
{
    public enum PopupMenuType
    {
        Clan,
        Friend,
        Party,
        CustomGameParty,
    }
}
