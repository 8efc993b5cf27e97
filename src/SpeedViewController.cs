/*
 * Computes the speed and boost readouts shown on a HUDSpeedView from the movement items in the
 * grid. Grid add and remove listeners maintain activeMovementList, countOfLegs and categoryCounts,
 * while the spawn, despawn, Ticks and selection callbacks recompute the readout from that list.
 * Items count only after BuildRoutine has loaded combinedStats and speedSmoother. SetSpeedView
 * must have been called before any callback fires or SetEnabled(true) resets the view.
 */
using System.Collections;
using System.Collections.Generic;
using Mothership.GUI;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class SpeedViewController : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }

    [Inject]
    internal IVoxelGrid Items { private get; set; }

    [Inject]
    internal CubeRotationService ShipItems { private get; set; }

    [Inject]
    internal CubeEventsSource ModuleEvents { private get; set; }

    [Inject]
    internal CubeTypeEvents Ticks { private get; set; }

    [Inject]
    internal LoadingScreenController HudAnimation { private get; set; }

    internal void SetSpeedView(HUDSpeedView hudView)
    {
        speedView = hudView;
    }

    public void OnDependenciesInjected()
    {
        RegisterCallbacks();
    }

    public void OnFrameworkDestroyed()
    {
        UnRegisterCallbacks();
    }

    /// <summary>
    /// Passing true unregisters every callback and zeroes both readouts; passing false registers
    /// them again.
    /// </summary>
    internal void SetEnabled(bool customizing)
    {
        if (customizing == true)
        {
            UnRegisterCallbacks();
            ResetView();
        }
        else
            RegisterCallbacks();
    }

    void ResetView()
    {
        speedView.SetBoost("0%", 0);
        speedView.SetSpeed("0", 0);
    }

    void RegisterCallbacks()
    {
        Items.AddVoxelAddedListener(EquipmentAdded);
        Items.AddVoxelRemovedListener(EquipmentRemoved);

        ShipItems.aepw(SelectedCubesChanged);

        ModuleEvents.SubscribeSpawned(CubeChanged);
        ModuleEvents.SubscribeDespawned(CubeChanged);

        Ticks.icl(LockOrUnlockedMovement);
    }

    void UnRegisterCallbacks()
    {
        Items.RemoveVoxelAddedListener(EquipmentAdded);
        Items.RemoveVoxelRemovedListener(EquipmentRemoved);

        ShipItems.aepx(SelectedCubesChanged);

        ModuleEvents.UnsubscribeSpawned(CubeChanged);
        ModuleEvents.UnsubscribeDespawned(CubeChanged);

        Ticks.icm(LockOrUnlockedMovement);
    }

    void LockOrUnlockedMovement(uint layer)
    {
        RenewStatsOnMovementHudChange();
    }

    void CubeChanged(CubeEntity cube)
    {
        RenewStatsOnMovementHudChange();
    }

    void SelectedCubesChanged(HashSet<CubeEntity> cubes)
    {
        // Clears all tracked state and replays EquipmentAdded for each selected cube, so the
        // counts match the selection before the readout is recomputed.
        activeMovementList.FastClear();
        countOfLegs = 0;
        categoryCounts.Clear();

        foreach (CubeEntity cube in cubes)
        {
            GridCellView cell = Items.GetCellView(cube.gridPosition);
            EquipmentAdded(cube.gridPosition, cell);
        }

        RenewStatsOnMovementHudChange();
    }

    void EquipmentRemoved(Byte3 positionOnGrid, GridCellView cell)
    {
        CubeEntity cube = cell.GetTarget();

        // Until BuildRoutine loads combinedStats, adds and removes change no counts.
        if (cube.GetCubeData().itemType == ItemType.Movement)
        {
            ItemDescriptor itemDescriptor = cube.GetCubeData().itemDescriptor;

            LayoutMetrics statsSet;
            if (combinedStats != null && combinedStats.TryGetValue(ItemKeys.ToItemKey(itemDescriptor), out statsSet))
            {

                SetCategoryBool(cell, itemDescriptor, false);
                activeMovementList.Remove(cell);
                
                // Everything that is not a Thruster or Propeller counts as a leg here, wings and
                // rudders included; EquipmentAdded and RenewStatsOnMovementHudChange use the same
                // test.
                bool isLeg = !(itemDescriptor.itemCategory == ItemCategory.Thruster ||
                    itemDescriptor.itemCategory == ItemCategory.Propeller);

                if (isLeg)
                    --countOfLegs;
            }
        }
    }

    void EquipmentAdded(Byte3 positionOnGrid, GridCellView cell)
    {
        CubeEntity cube = cell.GetTarget();

        if (cube.GetCubeData().itemType == ItemType.Movement)
        {
            ItemDescriptor itemDescriptor = cube.GetCubeData().itemDescriptor;

            LayoutMetrics statsSet;
            if (combinedStats != null && combinedStats.TryGetValue(ItemKeys.ToItemKey(itemDescriptor), out statsSet))
            {
                SetCategoryBool(cell, itemDescriptor, true);
                activeMovementList.Add(cell);
                
                bool isLeg = !(itemDescriptor.itemCategory == ItemCategory.Thruster || itemDescriptor.itemCategory == ItemCategory.Propeller);

                if (isLeg)
                    ++countOfLegs;
            }
        }
    }

    void SetCategoryBool(
        GridCellView data,
        ItemDescriptor itemDescriptor,
        bool value)
    {
        ItemCategory itemCategory = itemDescriptor.itemCategory;

        // SprinterLeg and MechLeg share one count under SprinterLeg; GetSpeedCategoryMultiplier
        // reads it under the same key.
        if (itemCategory == ItemCategory.SprinterLeg || itemCategory == ItemCategory.MechLeg)
            itemCategory = ItemCategory.SprinterLeg;

        if (!categoryCounts.ContainsKey(itemCategory))
            categoryCounts[itemCategory] = 0;

        // A category seen for the first time starts at 0; each add then gives +1 and each remove
        // -1.
        categoryCounts[itemCategory] += value ? 1 : -1;
    }

    void RenewStatsOnMovementHudChange()
    {
        float jumpForceMultiplierSum = 0.0f;
        float speedValue = 0.0f;
        float jumpForceSum = 0.0f;
        float minimumSpeedValue = float.MaxValue;

        // combinedStats is read only when the list has entries, and EquipmentAdded adds entries
        // only after it is loaded.
        for (int i = 0; i < activeMovementList.Count; i++)
        {
            GridCellView cell = activeMovementList[i];
            CubeEntity cube = cell.GetTarget();

            ItemDescriptor descriptor = cube.GetCubeData().itemDescriptor;

            LayoutMetrics statSet;
            if (combinedStats.TryGetValue(ItemKeys.ToItemKey(descriptor), out statSet))
            {
                float speedResult = CheckItemOrientation(cell, descriptor, statSet);

                bool isLeg = !(descriptor.itemCategory == ItemCategory.Thruster ||
                descriptor.itemCategory == ItemCategory.Propeller);
                int tier = (int)cube.GetCubeData().cpuRating;

                // Items whose orientation check gives 0 add neither speed nor jump force.
                if (speedResult > 0.0f)
                {
                    float categoryMultiplier = GetSpeedCategoryMultiplier(descriptor.itemCategory, statSet);

                    // Speed is a tier-weighted average over legs only, or over every item when
                    // there are no legs, while jump force sums GetRight over all passing items.
                    // For example, legs of tier 2 and 4 with speeds 10 and 20 and multiplier 1
                    // give (20+80)/6, about 16.67.
                    if (isLeg || countOfLegs == 0)
                    {
                        jumpForceMultiplierSum += (tier);
                        speedValue += speedResult * tier * categoryMultiplier;

                        if (speedResult * categoryMultiplier < minimumSpeedValue)
                            minimumSpeedValue = speedResult * categoryMultiplier;
                    }

                    jumpForceSum += statSet.GetRight();
                }
            }
        }

        if (jumpForceMultiplierSum != 0.0f)
        {
            speedValue /= jumpForceMultiplierSum;
            // Mathf.Lerp clamps speedSmoother to 0..1 and moves from the slowest item toward the
            // average. With a minimum of 10, an average of 16.67 and a speedSmoother of 0.5, the
            // readout is about 13.33, shown as 13.
            speedValue = Mathf.Lerp(minimumSpeedValue, speedValue, speedSmoother);
        }

        // The bar fill divides by topNormalisedLimit, the largest GetLeft in combinedStats.
        speedView.SetSpeed(Mathf.RoundToInt(speedValue).ToString(), speedValue / topNormalisedLimit);
        // The "0%" format multiplies by 100, so a jumpForceSum of 0.5 shows as 50%.
        speedView.SetBoost(jumpForceSum.ToString("0%"), jumpForceSum);

    }

    float GetSpeedCategoryMultiplier(ItemCategory itemCategory, LayoutMetrics statSet)
    {
        // When fewer items of the category are counted than GetColumns, their speed is scaled by
        // GetSpacing; otherwise, or for an uncounted category, it is scaled by 1. For example, two
        // SprinterLegs against a GetColumns of 4 use GetSpacing.
        if (itemCategory == ItemCategory.SprinterLeg || itemCategory == ItemCategory.MechLeg)
            itemCategory = ItemCategory.SprinterLeg;

        int count;
        if (categoryCounts.TryGetValue(itemCategory, out count))
        {
            if (count < statSet.GetColumns())
                return statSet.GetSpacing();
            else
                return 1.0f;
        }
        else
        {
            return 1.0f;
        }
    }

    float CheckItemOrientation(GridCellView cell, ItemDescriptor itemDescriptor, LayoutMetrics statSet)
    {
        // Thrusters need a transform.forward.z of at least 0.95, propellers an absolute up.z of at
        // least 0.95, and wings and rudders an absolute up.z of at most 0.95. Since these are unit
        // vectors, 0.95 is about 18 degrees from the world Z axis. A failed check yields 0; every
        // other item yields GetLeft.
        float speedResult = 1.0f;

        if (itemDescriptor.itemCategory == ItemCategory.Thruster)
        {
            if (cell.GetGameObject().transform.forward.z < 0.95f)
            {
                speedResult = 0.0f;
            }
        }
        else if (itemDescriptor.itemCategory == ItemCategory.Propeller)
        {
            if (Mathf.Abs(cell.GetGameObject().transform.up.z) < 0.95f)
            {
                speedResult = 0.0f;
            }
        }
        else if (itemDescriptor.itemCategory == ItemCategory.Wing || itemDescriptor.itemCategory == ItemCategory.Rudder)
        {
            if (Mathf.Abs(cell.GetGameObject().transform.up.z) > 0.95f)
            {
                speedResult = 0.0f;
            }
        }

        return speedResult * statSet.GetLeft();
    }

    [System.Diagnostics.DebuggerHidden]
    public IEnumerator BuildRoutine()
    {
        // Waits one frame, then runs the config request through TaskWaitSequence with ShowLoading
        // and HideLoading. On failure, combinedStats stays null and no movement item counts.
        yield return null;

        ConfigRequest request = ServiceRequests.Create<ConfigRequest>();
        TaskService<ConfigAnswer> taskService = new TaskService<ConfigAnswer>(request);

        yield return new TaskWaitSequence(
            taskService,
            ShowLoading,
            HideLoading
        ).GetEnumerator();

        if (taskService.succeeded)
        {
            InitCombinedStats(taskService.result.GetItems());
            speedSmoother = taskService.result.GetScale();
        }
    }

	void ShowLoading()
	{
		HudAnimation.Show(StringLookup.Lookup(1458716026), false);
	}

	void HideLoading()
	{
		HudAnimation.Hide(StringLookup.Lookup(1458716026));
	}

    /// <summary>
    /// Keeps the dictionary itself and tracks the largest and smallest GetLeft across it;
    /// topNormalisedLimit starts at 0, so it never ends below 0.
    /// </summary>
    void InitCombinedStats(IDictionary<int, LayoutMetrics> stats)
    {
        combinedStats = stats;
        foreach (var statSet in stats.Values)
        {
            if (statSet.GetLeft() > topNormalisedLimit)
            {
                topNormalisedLimit = statSet.GetLeft();
            }
            if (statSet.GetLeft() < minimumsSpeedValue)
            {
                minimumsSpeedValue = statSet.GetLeft();
            }
        }
    }

    FasterList<GridCellView> activeMovementList = new FasterList<GridCellView>();
    IDictionary<int, LayoutMetrics> combinedStats;
    Dictionary<ItemCategory, int> categoryCounts = new Dictionary<ItemCategory, int>();

    HUDSpeedView speedView;

    /// <summary>
    /// Number of tracked items that are neither Thruster nor Propeller; when it is zero, every item
    /// with a passing orientation weighs into speed.
    /// </summary>
    int countOfLegs = 0;

    float topNormalisedLimit;
    float minimumsSpeedValue = float.MaxValue;
    /// <summary>
    /// At 1 the Lerp returns the weighted average unchanged; BuildRoutine replaces it with the
    /// config's GetScale.
    /// </summary>
    float speedSmoother = 1f;
}
