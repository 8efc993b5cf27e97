namespace Robocraft.GUI
{
    /// <summary>
    /// The expandable list of the friend list screen: friends grouped under status headers.
    /// </summary>
    internal sealed class FriendListComponentView : GenericExpandeableListComponentView
    {
    }
}
