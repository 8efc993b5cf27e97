/*
 * Carries an item id as event data for event handlers.
 */
using System;
internal sealed class ItemEventArgs:EventArgs
{
	public ItemEventArgs(int itemId)
	{
		this.ItemId=itemId;
	}
	public int ItemId;
}
