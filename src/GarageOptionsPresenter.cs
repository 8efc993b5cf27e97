/*
 * Keeps the garage option buttons in step with item changes and a remaining-count notification. It
 * subscribes once dependencies are injected and unsubscribes on framework destruction. SetView
 * must supply the view before either event fires.
 */
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using System;

internal sealed class GarageOptionsPresenter : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal ItemChangeObserver ObserverStore
	{
		private get;
		set;
	}

	[Inject]
	internal BrawlService CopyButtonNotifier
	{
		private get;
		set;
	}

	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		this.ObserverStore.AddAction(new ObserverAction<ItemData2>(this.OnItemChanged));
		this.CopyButtonNotifier.AddRemainingChangedListener(new Action<uint>(this.UpdateCopyButton));
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.ObserverStore.RemoveAction(new ObserverAction<ItemData2>(this.OnItemChanged));
		this.CopyButtonNotifier.RemoveRemainingChangedListener(new Action<uint>(this.UpdateCopyButton));
	}

	public void SetView(GarageOptionsView garageOptionsView)
	{
		this.view = garageOptionsView;
	}

	/// <summary>
	/// Visible items show the read-only button set, others the normal set; the copy button then
	/// follows the item's MinLevel.
	/// </summary>
	private void OnItemChanged(ref ItemData2 item)
	{
		if (item.IsVisible)
		{
			this.view.DisplayReadOnlyGarageButtons();
		}
		else
		{
			this.view.DisplayGarageButtons();
		}
		this.UpdateCopyButton(item.MinLevel);
	}

	/// <summary>
	/// Zero disables the copy button and any other value enables it, e.g. 3 enables it.
	/// </summary>
	private void UpdateCopyButton(uint count)
	{
		this.view.EnableCopyButton(count != 0u);
	}

	private GarageOptionsView view;
}
