using Svelto.SignalChain;

namespace Robocraft.GUI
{
    /// <summary>
    /// A row of a generic list in its plainest form: its label shows the entry that the list gives
    /// it (a header's text, a friend and the state of the invite, a clan, a clan member, a clan's
    /// invitation), with the buttons that apply to it, and a click on one of its buttons goes up to the list as a click within the
    /// list, from the button's name, with the row and its entry in the form that the list's
    /// presenter reads.
    /// </summary>
    internal sealed class GenericListEntryView : GenericComponentViewBase, IGenericListEntryView, IChainListener
    {
        public UILabel label;

        private object entry;

        private void Awake()
        {
            foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
            {
                EventDelegate.Add(button.onClick, OnButtonClicked);
            }
        }

        public void UpdateData(object newEntryData)
        {
            entry = newEntryData;
            label.text = Describe(newEntryData);
            FriendEntry friend = newEntryData as FriendEntry;
            foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
            {
                button.gameObject.SetActive(friend == null || Offers(friend, button.name));
            }
        }

        /// <summary>
        /// A friend's row offers what the friend list does with the friend: to accept or decline a
        /// pending invite, to cancel one sent, to invite an online friend to the party, and the
        /// menu of a friend with no open invite.
        /// </summary>
        private static bool Offers(FriendEntry friend, string button)
        {
            FriendInviteStatus status = friend.friend.InviteStatus;
            if (button == StringLookup.Lookup(1458711317))
            {
                return status == FriendInviteStatus.InvitePending;
            }
            if (button == StringLookup.Lookup(1458711300))
            {
                return status == FriendInviteStatus.InvitePending || status == FriendInviteStatus.InviteSent;
            }
            if (button == StringLookup.Lookup(1458711414))
            {
                return friend.canInvite;
            }
            return status == FriendInviteStatus.Accepted;
        }

        public void Default()
        {
            UpdateData(null);
        }

        /// <summary>
        /// What reaches the row from below it is not passed on.
        /// </summary>
        public new void Listen(object message)
        {
        }

        /// <summary>
        /// A copy of a row keeps the callbacks of the row that it was copied from on its buttons:
        /// a row answers only its own buttons.
        /// </summary>
        private void OnButtonClicked()
        {
            if (UIButton.current.transform.parent != transform)
            {
                return;
            }
            string button = UIButton.current.name;
            IGenericComponentDataContainer data;
            if (entry is FriendEntry)
            {
                data = new FriendListEntryData(this, ((FriendEntry)entry).friend, button);
            }
            else if (entry is ClanInfo2)
            {
                data = new ListEntryData(this, ((ClanInfo2)entry).Name);
            }
            else if (entry is ClanMemberSortingData)
            {
                data = new GenericListEntryData(this, ((ClanMemberSortingData)entry).Member.Name);
            }
            else if (entry is ServerEndpoint)
            {
                data = new GenericComponentData(((ServerEndpoint)entry).host, button, default(GenericListEntryCategory), this);
            }
            else
            {
                data = new ListEntryDataContainer(this);
            }
            BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonWithinListClicked, string.Empty, button, data));
        }

        private static string Describe(object data)
        {
            if (data is ListHeaderInfo)
            {
                return ((ListHeaderInfo)data).headerText;
            }
            if (data is FriendEntry)
            {
                Friend friend = ((FriendEntry)data).friend;
                return friend.Name + " " + friend.InviteStatus + (friend.IsOnline ? " online" : string.Empty);
            }
            if (data is ClanInfo2)
            {
                return ((ClanInfo2)data).Name;
            }
            if (data is ClanMemberSortingData)
            {
                return ((ClanMemberSortingData)data).Member.Name + " " + ((ClanMemberSortingData)data).Clan;
            }
            if (data is ServerEndpoint)
            {
                return ((ServerEndpoint)data).host + " " + ((ServerEndpoint)data).name;
            }
            return data == null ? string.Empty : data.ToString();
        }
    }
}
