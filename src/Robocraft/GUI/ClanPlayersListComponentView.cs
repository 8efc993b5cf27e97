using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// The list of a clan's players, with the notice shown while the clan has fewer than ten members.
    /// </summary>
    internal class ClanPlayersListComponentView : GenericExpandeableListComponentView
    {
        public GameObject lessThanTenMembersNotice;

        public void ShowLessThanTenMembers(bool show)
        {
            lessThanTenMembersNotice.SetActive(show);
        }
    }
}
