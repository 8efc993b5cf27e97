/*
 * Shows one page of the target's T0 items in a GenericListComponentView. View row i maps to data
 * index i + pageIndex * GetPageSize(). HandleMessage routes paging, scroll, refresh and row-click
 * messages. AdjustItemCount grows or trims the view's rows to fit the current page, and subclasses
 * may override the page size and minimum row count.
 */
using Robocraft.GUI;
using UnityEngine;

internal class PagedListPresenter<T0> : GuiComponentBase
{
	protected int pageIndex;

	protected GenericListComponentView listView;

	public PagedListPresenter()
	{
	}

	public virtual int GetMinItemCount()
	{
		return 1;
	}

	public virtual int GetPageSize()
	{
		return 10;
	}

	public override ComponentView GetView()
	{
		return this.listView;
	}

	public void NextPage()
	{
		// The page advances first. If refreshing row 0 or resizing throws, the catch restores the
		// old page and redraws it.
		this.pageIndex++;
		try
		{
			this.RefreshItem(0);
			this.AdjustItemCount();
			this.RefreshAllItems();
		}
		catch
		{
			this.pageIndex--;
			this.RefreshAllItems();
		}
	}

	public void PreviousPage()
	{
		// Page 0 is the lower bound; calls there do nothing.
		if (this.pageIndex > 0)
		{
			this.pageIndex--;
			this.AdjustItemCount();
			this.RefreshAllItems();
		}
	}

	public override void SetView(ComponentView view)
	{
		this.listView = ((object)view as GenericListComponentView);
	}

	public override void Activate()
	{
		base.Activate();
		this.AdjustItemCount();
	}

	public override void HandleMessage(GenericComponentMessage message)
	{
		switch (message.Message)
		{
		case MessageType.ButtonWithinListClicked:
		{
			ListEntryDataContainer.EntryData entryData = message.Data.UnpackData<ListEntryDataContainer.EntryData>();
			if (this.listView.IsThisGameObjectOneOfMine(entryData.view))
			{
				message.Consume();
				// The bubbled message carries the row's position in the view, not the data index.
				int indexOfGameObjectInList = this.listView.GetIndexOfGameObjectInList(entryData.view);
				((object)this.GetView() as GenericComponentViewBase).BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonWithinListClicked, string.Empty, this.GetName(), new ListEntryDataContainer(entryData.view, indexOfGameObjectInList)));
			}
			break;
		}
		case MessageType.NextListPage:
			this.NextPage();
			break;
		case MessageType.PreviousListPage:
			this.PreviousPage();
			break;
		case MessageType.SetScroll:
		{
			if (message.Data != null)
			{
				float scrollValue = message.Data.UnpackData<float>();
				this.listView.ScrollToPosition(scrollValue);
			}
			else
			{
				this.listView.RepositionToTop();
			}
			break;
		}
		case MessageType.RefreshData:
		{
			if (message.Data != null)
			{
				int num = message.Data.UnpackData<int>();
				Utility.Console.Log("StandardListScreen:: Refreshing just one list item..." + num);
				// num is a view row; rows at or beyond the current count are created before the
				// refresh.
				if (num >= this.listView.CurrentItemCount)
				{
					this.AdjustItemCount();
				}
				this.RefreshItem(num);
			}
			else
			{
				this.AdjustItemCount();
				this.RefreshAllItems();
			}
			break;
		}
		case MessageType.UpdateView:
			this.RefreshAllItems();
			break;
		}
		// Runs for every message, including consumed ones.
		base.HandleMessage(message);
	}

	protected virtual void AdjustItemCount()
	{
		int i = this.listView.CurrentItemCount;
		for (; i < this.GetMinItemCount(); i++)
		{
			this.listView.AddItemAtBottom();
			this.RefreshItem(i);
		}
		// Adds rows after the existing ones until the page is full or the data runs out.
		for (int dataIndex = i + this.pageIndex * this.GetPageSize(); i < this.GetPageSize() && dataIndex < this.GetTarget().GetCount(0); i++, dataIndex++)
		{
			this.listView.AddItemAtBottom();
			this.RefreshItem(i);
		}
		// Example: page size 10, 23 items, page 2, view holding 10 rows: clamp(23 - 20, 0, 10) =
		// 3, so 7 rows are removed.
		int visibleCount = Mathf.Clamp(this.GetTarget().GetCount(0) - this.pageIndex * this.GetPageSize(), 0, this.GetPageSize());
		int currentCount = this.listView.CurrentItemCount;
		if (currentCount > visibleCount)
		{
			int excess = currentCount - visibleCount;
			for (int j = 0; j < excess; j++)
			{
				this.listView.RemoveItemFromBottom();
			}
			// Surviving rows are redrawn for the current page.
			this.RefreshAllItems();
		}
		this.listView.RepositionToTop();
	}

	protected virtual void RefreshAllItems()
	{
		for (int i = 0; i < this.listView.CurrentItemCount; i++)
		{
			this.RefreshItem(i);
		}
	}

	protected virtual void RefreshItem(int listIndex)
	{
		// Example: row 3 on page 2 with page size 10 reads data index 23.
		int dataIndex = listIndex + this.pageIndex * this.GetPageSize();
		T0 item = this.GetTarget().GetData<T0>(dataIndex, 0);
		this.listView.SetListData<T0>(listIndex, item);
	}
}
