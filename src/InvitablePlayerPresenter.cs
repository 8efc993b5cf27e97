/*
 * Presents one invitable player row. It reads the player's name, invite flag and avatar info from
 * a BrawlInfo source at an index, fills the view, and shows an invite when the button is clicked.
 * BindView must come first because every other method uses itemView. It also registers an
 * avatar-loaded callback that sets the texture only when the event's name matches the row's
 * current name text and the type is Player. Refresh either requests a texture load, which comes
 * back through that callback, or sets a catalog texture directly.
 */
using Mothership.GUI.Party;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class InvitablePlayerPresenter : IIndexSetter, IPartyItemPresenter, IInvitablePresenter
{
	[Inject]
	internal ImageLoader Notifier
	{
		private get;
		set;
	}

	[Inject]
	internal AvatarObserverHub AvatarObserver
	{
		private get;
		set;
	}

	[Inject]
	internal AvatarCatalogService TextureProvider
	{
		private get;
		set;
	}

	private InvitablePlayerItemView itemView;

	public void BindView(InvitablePlayerItemView playerItemView)
	{
		this.itemView = playerItemView;
		this.AvatarObserver.AddAction(delegate(ref AvatarLoadedEvent avatarEvent)
		{
			if (avatarEvent.avatarName == this.itemView.playerName.text && avatarEvent.avatarType == ClanAction.Player)
			{
				this.itemView.playerAvatar.mainTexture = avatarEvent.texture;
			}
		});
	}

	public void OnComponentMessage(object messageData)
	{
		if (messageData is GenericComponentMessage)
		{
			GenericComponentMessage genericComponentMessage = (GenericComponentMessage)messageData;
			if (genericComponentMessage.Message == MessageType.ButtonClicked && genericComponentMessage.Originator == StringLookup.Lookup(1458715776))
			{
				this.InvitePlayer();
			}
		}
	}

	private void InvitePlayer()
	{
		string item;
		bool flag;
		this.GetPlayerInfo(out item, out flag);
		// Hiding the button lasts until the next Refresh sets it again from the data.
		this.itemView.Bubble(new ReferenceStringPair(item));
		this.itemView.inviteButton.SetActive(false);
	}

	public void SetActive(bool visible)
	{
		this.itemView.gameObject.SetActive(visible);
	}

	private BrawlInfo dataProvider;

	public void SetDataSource(BrawlInfo provider)
	{
		this.dataProvider = provider;
	}

	private int playerIndex;

	public void SetPrimaryIndex(int index)
	{
		this.playerIndex = index;
	}

	/// <summary>
	/// Set as a side effect of GetPlayerInfo, which Refresh calls just before reading it.
	/// </summary>
	private FlagCountMessage avatarInfo;

	/// <summary>
	/// Must follow SetDataSource and SetPrimaryIndex, since GetPlayerInfo reads both.
	/// </summary>
	public void Refresh()
	{
		string text;
		bool flag;
		this.GetPlayerInfo(out text, out flag);
		this.itemView.playerName.text = text;
		this.itemView.inviteButton.SetActive(flag);
		if (this.avatarInfo.IsEnabled)
		{
			this.Notifier.LoadTexture(ClanAction.Player, this.itemView.playerName.text);
			return;
		}
		this.itemView.playerAvatar.mainTexture = this.TextureProvider.GetAvatarTexture(this.avatarInfo.Amount);
	}

	private void GetPlayerInfo(out string playerName, out bool canInvite)
	{
		// Tries a clan member entry first and falls back to a ShieldEntry at the same index when
		// that lookup yields null.
		ClanMemberSortingData member = this.dataProvider.GetData<ClanMemberSortingData>(this.playerIndex, 0);
		if (member != null)
		{
			playerName = member.Member.Name;
			canInvite = member.GetHighlighted();
			this.avatarInfo = member.Member.GetRankInfo();
		}
		else
		{
			ShieldEntry entry = this.dataProvider.GetData<ShieldEntry>(this.playerIndex, 0);
			playerName = entry.Label;
			canInvite = entry.IsActive;
			this.avatarInfo = entry.Owner;
		}
	}

	public void SetSecondaryIndex(int index)
	{
		// This index only orders the row among its siblings; it does not change which data is
		// read.
		this.itemView.gameObject.transform.SetSiblingIndex(index);
	}
}
