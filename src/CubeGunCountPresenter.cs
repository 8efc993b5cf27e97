using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Shows how many cubes of the selected type remain, but only once both the inventory has loaded
/// and a view is attached.
/// </summary>
internal sealed class CubeGunCountPresenter : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal AppConfig Inventory
	{
		private get
		{
			return this.inventory;
		}
		set
		{
			this.inventory = value;
		}
	}

	[Inject]
	internal CubeColorUpdaterRegistry Selection
	{
		private get
		{
			return this.selection;
		}
		set
		{
			this.selection = value;
		}
	}

	[Inject]
	internal IHudController ReadyStatus
	{
		get
		{
			return this.readyStatus;
		}
		private set
		{
			this.readyStatus = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		// The inventory-loaded callback is not removed on destruction, unlike the other three
		// subscriptions.
		this.Inventory.__nc7425c87a46a57ba7be438d9(new Action(this.OnInventoryLoaded));
		this.Selection.__n9cad3b434324a1c8cd9bce9f(new Action<CubeTypeID>(this.OnSelectedCubeChanged));
		this.Inventory.__n5e88cd9a99da43b271b947f3(new Action<CubeTypeID, uint>(this.OnCubeCountChanged));
		this.ReadyStatus.AddReadinessStateListener(new Action<IHudController.ReadinessState>(this.OnReadinessChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.Selection.__nf932466c6d314aa6bb8e437c(new Action<CubeTypeID>(this.OnSelectedCubeChanged));
		this.Inventory.__n9df2bc15b3bb3968fd89b731(new Action<CubeTypeID, uint>(this.OnCubeCountChanged));
		this.ReadyStatus.RemoveReadinessStateListener(new Action<IHudController.ReadinessState>(this.OnReadinessChanged));
	}

	private void OnReadinessChanged(IHudController.ReadinessState state)
	{
		// Becoming ready refreshes the count, since changes may have come in before a view or
		// inventory existed.
		if (state == IHudController.ReadinessState.Ready)
		{
			this.RefreshCubeCount(this.Selection.__nc523c4cb9e0e1be298e8bf01());
		}
	}

	public void AttachView(CubeGunView view)
	{
		this.View = view;
		this.viewAttached = true;
		this.RefreshCubeCount(this.Selection.__nc523c4cb9e0e1be298e8bf01());
	}

	private void OnCubeCountChanged(CubeTypeID cubeType, uint count)
	{
		// Counts for cube types other than the selected one are ignored.
		if (cubeType == this.Selection.__nc523c4cb9e0e1be298e8bf01())
		{
			this.RefreshCubeCount(cubeType);
		}
	}

	private void OnSelectedCubeChanged(CubeTypeID cubeType)
	{
		this.RefreshCubeCount(cubeType);
	}

	private void RefreshCubeCount(CubeTypeID cubeType)
	{
		if (this.inventoryLoaded && this.viewAttached)
		{
			uint cubesLeft = this.Inventory.__nec8bb79c04bc0563fc0832e5(cubeType);
			this.View.SetNumCubesLeft(cubesLeft);
		}
	}

	/// <summary>
	/// Loading only sets the flag; the count first appears on the next selection, count, readiness
	/// or attach event.
	/// </summary>
	private void OnInventoryLoaded()
	{
		this.inventoryLoaded = true;
	}

	private AppConfig inventory;

	private CubeColorUpdaterRegistry selection;

	private IHudController readyStatus;

	public CubeGunView View;

	private bool viewAttached;

	private bool inventoryLoaded;
}
