/*
 * Keeps a running mass total for the HUD by listening to voxel add and remove events and writing
 * the converted value to a bound HUDMassView. Listeners are added at injection and removed at
 * framework destruction or when customise mode is entered. BindMassView must run before the first
 * voxel event, since both handlers write to the view.
 */
using System;
using Mothership.GUI;
using Svelto.Context;
using Svelto.IoC;

internal sealed class HudMassViewPresenter : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	private IVoxelGrid voxelGrid { get; set; }

	internal void BindMassView(HUDMassView massView)
	{
		this.mMassView = massView;
		this.mMassView.SetValue(0f);
	}

	public void OnDependenciesInjected()
	{
		this.RegisterObservers();
	}

	public void OnFrameworkDestroyed()
	{
		this.UnRegisterObservers();
	}

	public void OnSuspendedChanged(bool custmiseMode)
	{
		if (custmiseMode)
		{
			this.UnRegisterObservers();
			// Only the display is zeroed here; mMechMass keeps its value.
			this.mMassView.SetValue(0f);
			return;
		}
		this.RegisterObservers();
	}

	private void RegisterObservers()
	{
		this.voxelGrid.AddVoxelAddedListener(new Action<Byte3, GridCellView>(this.OnBlockAdded));
		this.voxelGrid.AddVoxelRemovedListener(new Action<Byte3, GridCellView>(this.OnBlockRemove));
	}

	private void UnRegisterObservers()
	{
		// Removing with new delegate instances works because .NET delegates compare equal when
		// their target and method match.
		this.voxelGrid.RemoveVoxelAddedListener(new Action<Byte3, GridCellView>(this.OnBlockAdded));
		this.voxelGrid.RemoveVoxelRemovedListener(new Action<Byte3, GridCellView>(this.OnBlockRemove));
	}

	private void OnBlockAdded(Byte3 tag, GridCellView cell)
	{
		if (cell.GetTarget().GetCubeData().itemType != ItemType.Cosmetic)
		{
			this.mMechMass += HudMassViewPresenter.GetMass(cell.GetTarget());
		}
		this.mMassView.SetValue(this.GetMassInTons());
	}

	private void OnBlockRemove(Byte3 tag, GridCellView cell)
	{
		if (cell.GetTarget().GetCubeData().itemType != ItemType.Cosmetic)
		{
			this.mMechMass -= HudMassViewPresenter.GetMass(cell.GetTarget());
		}
		this.mMassView.SetValue(this.GetMassInTons());
	}

	private static int GetMass(CubeEntity cube)
	{
		// Mass is stored as a truncated int of mass times scale times 1000. For example, mass 0.5
		// at scale 1 gives 500, which GetMassInTons turns into 500 * 10 / 1000 = 5.
		return (int)(cube.mass * cube.massScale * 1000f);
	}

	private float GetMassInTons()
	{
		return this.mMechMass * 10 / 1000f;
	}

	private HUDMassView mMassView;

	private int mMechMass;
}
