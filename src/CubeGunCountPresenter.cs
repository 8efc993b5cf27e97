/*
 * Keeps a cube gun view's count of cubes left in step with the inventory for the currently
 * selected cube type. Selection changes, cube-added events, a Ready readiness state and attaching
 * the view all lead to RefreshCubeCount. That method writes to the view only once the inventory
 * has reported a change and a view is attached.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;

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
		// The inventory's change event only sets the loaded flag and does not refresh, so a count
		// appears on the next trigger after it.
		this.Inventory.SubscribeChanged(new Action(this.OnInventoryLoaded));
		this.Selection.SubscribeCubeTypeChanged(new Action<CubeTypeID>(this.OnSelectedCubeChanged));
		this.Inventory.SubscribeCubeAdded(new Action<CubeTypeID, uint>(this.OnCubeCountChanged));
		this.ReadyStatus.AddReadinessStateListener(new Action<IHudController.ReadinessState>(this.OnReadinessChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.Selection.UnsubscribeCubeTypeChanged(new Action<CubeTypeID>(this.OnSelectedCubeChanged));
		this.Inventory.SubscribeCubeRemoved(new Action<CubeTypeID, uint>(this.OnCubeCountChanged));
		this.ReadyStatus.RemoveReadinessStateListener(new Action<IHudController.ReadinessState>(this.OnReadinessChanged));
	}

	private void OnReadinessChanged(IHudController.ReadinessState state)
	{
		if (state == IHudController.ReadinessState.Ready)
		{
			this.RefreshCubeCount(this.Selection.GetCubeType());
		}
	}

	public void AttachView(CubeGunView view)
	{
		this.View = view;
		this.viewAttached = true;
		this.RefreshCubeCount(this.Selection.GetCubeType());
	}

	private void OnCubeCountChanged(CubeTypeID cubeType, uint count)
	{
		// The count passed in is ignored; the value shown is re-read from the inventory, and
		// changes to other cube types are dropped.
		if (cubeType == this.Selection.GetCubeType())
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
		// For example, a view attached before loading shows nothing until a Ready state, a
		// selection change or a matching cube-added event follows.
		if (this.inventoryLoaded && this.viewAttached)
		{
			uint cubesLeft = this.Inventory.GetCubeCount(cubeType);
			this.View.SetNumCubesLeft(cubesLeft);
		}
	}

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
