/*
 * Message carrying whether a party invite is pending; the flag is set once in the constructor and
 * only read afterwards.
 */
namespace Mothership.GUI.Social
{
	public class SocialReceivedPartyInviteMessage
	{
		private bool _pendingInvite;

		public bool pendingInvite
		{
			get
			{
				return _pendingInvite;
			}
		}

		public SocialReceivedPartyInviteMessage(bool pendingInvite)
		{
			SetPendingInvite(pendingInvite);
		}

		private void SetPendingInvite(bool value)
		{
			_pendingInvite = value;
		}
	}
}
