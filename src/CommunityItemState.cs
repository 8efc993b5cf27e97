/*
 * Holds the mutable state of one community profile entry: selection, queue position, pinning,
 * visibility, sort order, its view and its thumbnail. The constructor starts it unselected and
 * visible, at queue position 0, with no view or thumbnail. Pinned and sort order keep their
 * defaults of false and 0.
 */
using System;
using Mothership;
using UnityEngine;

internal sealed class CommunityItemState
{
	private PlayerProfileData _item;

	private bool _selected;

	private uint _queuePosition;

	private bool _pinned;

	private bool _visible;

	private uint _sortOrder;

	private RobotShopCommunityItemView _itemView;

	private Texture2D _thumbnail;

	public CommunityItemState(PlayerProfileData item)
	{
		SetItem(item);
		SetSelected(false);
		SetItemView(null);
		SetThumbnail(null);
		SetQueuePosition(0u);
		SetVisible(true);
	}

	private void SetItem(PlayerProfileData item)
	{
		_item = item;
	}

	public PlayerProfileData GetItem()
	{
		return _item;
	}

	public bool IsSelected()
	{
		return _selected;
	}

	public void SetSelected(bool selected)
	{
		_selected = selected;
	}

	public uint GetQueuePosition()
	{
		return _queuePosition;
	}

	public void SetQueuePosition(uint position)
	{
		_queuePosition = position;
	}

	public bool IsPinned()
	{
		return _pinned;
	}

	public void SetPinned(bool pinned)
	{
		_pinned = pinned;
	}

	public bool IsVisible()
	{
		return _visible;
	}

	public void SetVisible(bool visible)
	{
		_visible = visible;
	}

	public uint GetSortOrder()
	{
		return _sortOrder;
	}

	public void SetSortOrder(uint sortOrder)
	{
		_sortOrder = sortOrder;
	}

	public RobotShopCommunityItemView GetItemView()
	{
		return _itemView;
	}

	public void SetItemView(RobotShopCommunityItemView itemView)
	{
		_itemView = itemView;
	}

	public Texture2D GetThumbnail()
	{
		return _thumbnail;
	}

	public void SetThumbnail(Texture2D thumbnail)
	{
		_thumbnail = thumbnail;
	}

	/// <summary>
	/// Position 0 is the head of the queue, so a new state counts as first until SetQueuePosition
	/// moves it.
	/// </summary>
	public bool IsFirstInQueue()
	{
		return GetQueuePosition() == 0u;
	}

	/// <summary>
	/// The expiry is compared with the current UTC time. An expiry exactly equal to now is not yet
	/// expired, because the difference must be below zero.
	/// </summary>
	public bool IsExpired()
	{
		return (GetItem().GetExpiresAt() - DateTime.UtcNow).TotalMilliseconds < 0d;
	}
}
