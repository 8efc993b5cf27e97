/*
 * Loads robot part models as cube objects in a voxel grid and recolors them from a picked set of
 * color schemes. InitializeRoutine must run to completion first: it stores the part table and name
 * list and creates the BatchPicker that ApplyCubeColors needs. Activating a session despawns
 * cubes, picks a shuffled color batch, and starts a task that destroys the old cubes, spawns each
 * named part over several frames, then recolors. Deactivating destroys the cubes and tells the
 * garage mediator that editing is finished.
 */
using Mothership;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class CubeBuildController
{
    private CubeFactory cubeFactory;
    private CubeCatalog cubeCatalog;
    private CubeEventsSource cubeEventsSource;
    private IServiceRequestFactory serviceRequestFactory;
    private GarageMediator garageMediator;
    private PrebuiltRobotPanel robotPanel;
    private PremiumTimer premiumTimer;
    private Dictionary<string, RobotPartEntry> robotParts = new Dictionary<string, RobotPartEntry>();
    /// <summary>
    /// Distinct palette indices in first-seen order during RecolorCubes; a cube's position in this
    /// list selects its color scheme.
    /// </summary>
    private FasterList<int> colorSlots = new FasterList<int>();
    private FasterList<string> robotNames = new FasterList<string>();
    private IVoxelGrid voxelGrid = new CubeRegistry();
    /// <summary>
    /// Holds three empty slots until ApplyCubeColors replaces it with the picker's batch.
    /// </summary>
    private ColorSchemeData[] colorSchemes = new ColorSchemeData[3];
    private BatchPicker batchPicker;

    [Inject]
    private CubeFactory Factory
    {
        get
        {
            return this.cubeFactory;
        }
        set
        {
            this.cubeFactory = value;
        }
    }

    [Inject]
    private CubeCatalog Catalog
    {
        get
        {
            return this.cubeCatalog;
        }
        set
        {
            this.cubeCatalog = value;
        }
    }

    [Inject]
    private CubeEventsSource CubeEvents
    {
        get
        {
            return this.cubeEventsSource;
        }
        set
        {
            this.cubeEventsSource = value;
        }
    }

    [Inject]
    private IServiceRequestFactory RequestFactory
    {
        get
        {
            return this.serviceRequestFactory;
        }
        set
        {
            this.serviceRequestFactory = value;
        }
    }

    [Inject]
    private GarageMediator Mediator
    {
        get
        {
            return this.garageMediator;
        }
        set
        {
            this.garageMediator = value;
        }
    }

    [Inject]
    private PrebuiltRobotPanel RobotPanel
    {
        get
        {
            return this.robotPanel;
        }
        set
        {
            this.robotPanel = value;
        }
    }

    [Inject]
    private PremiumTimer Timer
    {
        get
        {
            return this.premiumTimer;
        }
        set
        {
            this.premiumTimer = value;
        }
    }

    public IVoxelGrid GetCubeRegistry()
    {
        return this.voxelGrid;
    }

    public IEnumerator InitializeRoutine(Dictionary<string, RobotPartEntry> parts, FasterList<string> names)
    {
        this.robotParts = parts;
        this.robotNames = names;
        this.batchPicker = new BatchPicker(this.RequestFactory, this.Timer);
        // Yields until the picker's batches are loaded.
        yield return this.batchPicker.LoadBatches();
    }

    public void SetSessionActive(bool active)
    {
        if (active)
        {
            this.CubeEvents.DespawnAllCubes();
            // Colors are chosen before loading starts because the load routine ends with
            // RecolorCubes, which reads colorSchemes.
            this.ApplyCubeColors();
            this.StartLoadingCubes(this.robotNames);
        }
        else
        {
            this.DestroyCubes();
            this.Mediator.FinishEditing();
        }
    }

    public void ApplyCubeColors()
    {
        this.colorSchemes = this.batchPicker.PickShuffledBatch();
        this.RobotPanel.SetColours(this.colorSchemes);
    }

    public void RecolorCubes()
    {
        // Cleared on each pass so slot numbering starts fresh: selected cubes with palette indices
        // 5, 2, 5 map to slots 0, 1, 0 and take schemes 0 and 1.
        this.colorSlots.Clear();
        using (HashSet<CubeEntity>.Enumerator enumerator = this.voxelGrid.GetSelectedObjects().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CubeEntity current = enumerator.Current;
                GameObject cubeObject = this.voxelGrid.GetVoxelObject(current.gridPosition);
                if (!this.colorSlots.Contains((int)current.PaletteIndex))
                {
                    this.colorSlots.Add((int)current.PaletteIndex);
                }
                int num = this.colorSlots.IndexOf((int)current.PaletteIndex);
                // A fourth distinct index against three schemes logs an error and leaves that
                // cube's color unchanged.
                if (num >= this.colorSchemes.Length)
                {
                    Utility.Console.LogError(StringLookup.Lookup(1458721875));
                }
                else
                {
                    ColorSchemeData colorScheme = this.colorSchemes[num];
                    current.ColorScheme = colorScheme;
                    // From here on PaletteIndex holds the scheme's slot index rather than the
                    // loaded value, so a later pass groups cubes by the new indices.
                    current.PaletteIndex = colorScheme.GetSlotIndex();
                    cubeObject.GetComponent<CubeColorUpdater>().SetColor(colorScheme);
                }
            }
        }
    }

    public void StartLoadingCubes(FasterList<string> names)
    {
        // Runs on the task runner so spawning is spread over frames and this call returns at once.
        TaskRunner.Instance.Run(this.LoadCubesRoutine(names));
    }

    private IEnumerator LoadCubesRoutine(FasterList<string> names)
    {
        // The loading state covers the whole rebuild and is cleared only after recoloring.
        this.RobotPanel.SetLoading(true);
        this.DestroyCubes();
        for (int i = 0; i < names.Count; i++)
        {
            // The dictionary indexer throws KeyNotFoundException if a name has no part entry.
            RobotPartEntry template = this.robotParts[names[i]];
            yield return this.SpawnCubesRoutine(template);
        }
        this.RecolorCubes();
        this.RobotPanel.SetLoading(false);
    }

    private void DestroyCubes()
    {
        HashSet<CubeEntity> cubes = this.voxelGrid.GetSelectedObjects();
        using (HashSet<CubeEntity>.Enumerator enumerator = cubes.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CubeEntity current = enumerator.Current;
                GameObject cubeObject = this.voxelGrid.GetVoxelObject(current.gridPosition);
                UnityEngine.Object.Destroy(cubeObject);
            }
        }
        // Replacing the registry rather than clearing it leaves any reference taken earlier from
        // GetCubeRegistry holding the destroyed entries.
        this.voxelGrid = new CubeRegistry();
    }

    private IEnumerator SpawnCubesRoutine(RobotPartEntry template)
    {
        int batchCount = 0;
        FasterReadOnlyList<CubeOrientationData> spawnEntries = template.Model.GetCubes().GetReadOnlyItems();
        for (int i = 0; i < spawnEntries.Count; i++)
        {
            CubeOrientationData entry = spawnEntries[i];
            // Positions that fail either grid check are logged with the part's Stat and skipped,
            // and they do not count toward the batch.
            if (!this.voxelGrid.IsVoxelOccupied(entry.Position))
            {
                Utility.Console.LogError(string.Format(StringLookup.Lookup(1458721814), template.Stat));
            }
            else if (this.voxelGrid.IsVoxelEmpty(entry.Position))
            {
                Utility.Console.LogError(string.Format(StringLookup.Lookup(1458721908), template.Stat));
            }
            else
            {
                uint cubeTypeId = entry.Key;
                // Unknown cube types are skipped without a log but still count toward the batch.
                if (this.Catalog.ContainsCubeType((CubeTypeID)cubeTypeId))
                {
                    // Each cube gets its own new group.
                    CubeGroup group = new CubeGroup();
                    CubeEntity cube = new CubeEntity(group, this.Catalog.GetCubeTypeData((CubeTypeID)cubeTypeId).cubeData, entry.Position, (int)entry.Orientation);
                    cube.PaletteIndex = entry.Level;
                    group.AddCube(cube);
                    // The object is placed at the grid position converted to world space for
                    // TargetType.Player and is registered under that same grid position.
                    GameObject cubeObject = this.Factory.CreateCube((CubeTypeID)entry.Key, TargetGridMath.ToWorldPosition(entry.Position, TargetType.Player), CubeOrientationData.GetOrientation(entry.Orientation), TargetType.Player);
                    cube.lmo(cubeObject.GetComponent<CubeInstance>());
                    this.voxelGrid.ReplaceVoxelObject(entry.Position, cube, cubeObject);
                }
                batchCount++;
                // Yields one frame after every 100 counted entries, so 250 such entries pause
                // twice and finish on the third frame.
                if (batchCount >= 100)
                {
                    batchCount = 0;
                    yield return null;
                }
            }
        }
    }
}
