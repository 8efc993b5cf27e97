/*
 * Base presenter for a popup menu view. It binds to a view, takes item objects from an injected
 * pool keyed by the template's name, and shows, hides or positions the view. InitializeView must
 * run before any other member, because they all use popupView.
 */
using System;
using System.Diagnostics;
using Robocraft.GUI;
using Svelto.ECS;
using UnityEngine;

internal class PopupMenuPresenter
{
	internal virtual void InitializeView(GenericPopupMenuView viw)
	{
		this.popupView = viw;
		this.ItemPool.Preallocate(this.popupView.popupItemTemplate.name, 3, () => this.ItemPool.AddRecycleOnDisableForGameObject(this.popupView.popupItemTemplate, true, true));
	}

	internal void PositionAt(Vector3 position)
	{
		this.popupView.SetUnAnchoredPosition(position, false, 0f);
	}

	internal void PositionAt(UIWidget widget)
	{
		this.popupView.SetUnAnchoredPosition(widget);
	}

	/// <summary>
	/// True only when every bit of item is also set in flags. For example, item 0b0110 with flags
	/// 0b0111 is true, and an item of 0 is always true.
	/// </summary>
	protected static bool HasFlags(PartyPopupMenuItems item, PartyPopupMenuItems flags)
	{
		return (flags & item) == item;
	}

	protected virtual void ShowMenu()
	{
		this.popupView.Show();
	}

	public virtual void HideMenu()
	{
		this.popupView.Hide();
	}

	/// <summary>
	/// Goes through the virtual HideMenu so that subclass overrides also run.
	/// </summary>
	protected void CloseMenu()
	{
		this.HideMenu();
	}

	protected void AddMenuItem(string optionTitle, string buttonText)
	{
		this.popupView.AddItemToMenu(this.ItemPool.Use(this.popupView.popupItemTemplate.name, new Func<GameObject>(this.CreatePooledItem)), optionTitle, buttonText);
	}

	internal virtual void OnComponentMessage(GenericComponentMessage message)
	{
	}

	internal virtual void OnGenericMessage(object message)
	{
		if (message is EmptyHandler)
		{
			this.HideMenu();
		}
	}

	internal virtual void OnShown()
	{
	}

	private GameObject CreatePooledItem()
	{
		return this.ItemPool.AddRecycleOnDisableForGameObject(this.popupView.popupItemTemplate, true, true);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[global::Svelto.IoC.Inject]
	internal GameObjectPool ItemPool
	{
		private get
		{
			return this.itemPool;
		}
		set
		{
			this.itemPool = value;
		}
	}

	protected GenericPopupMenuView popupView;

	private GameObjectPool itemPool;
}
