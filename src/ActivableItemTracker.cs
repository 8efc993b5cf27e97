/*
 * Keeps a live tally of activable cubes in the voxel grid, grouped by a key built from item
 * category and item size. At framework start it seeds a zero count for every category and size
 * pair, subscribes to the grid's add and remove events, and then counts the cubes returned by
 * GetSelectedObjects. Each add or remove adjusts one key's count and rebuilds activeCategoryCount.
 * Callers compare that figure with the per-machine weapon category limit.
 */
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using System;
using System.Collections;
using System.Collections.Generic;
internal sealed class ActivableItemTracker : IWaitForFrameworkInitialization
{
    private IVoxelGrid entityRepository;
    private CubeCatalog sceneContext;
    /// <summary>
    /// Number of keys in countsByKey whose count is above zero; it is rebuilt from scratch after
    /// every change.
    /// </summary>
    private int activeCategoryCount;
    /// <summary>
    /// Count of activable cubes per combined category and size key; every key is present from
    /// initialization, so the indexers below can read or increment it directly.
    /// </summary>
    private Dictionary<int, uint> countsByKey = new Dictionary<int, uint>();
    private HashSet<CubeEntity> activableCubes = new HashSet<CubeEntity>();
    [Inject]
    public IVoxelGrid EntityRepository
    {
        private get
        {
            return entityRepository;
        }
        set
        {
            entityRepository = value;
        }
    }
    [Inject]
    public CubeCatalog SceneContext
    {
        private get
        {
            return sceneContext;
        }
        set
        {
            sceneContext = value;
        }
    }
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Seeding every category and size pair with zero lets OnCubeAdded use += and GetCount read
        // any seeded key without a missing-key exception.
        Array array = Enum.GetValues(typeof(ItemSize));
        Array array2 = Enum.GetValues(typeof(ItemCategory));
        IEnumerator enumerator = array2.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ItemCategory i = (ItemCategory)enumerator.Current;
                IEnumerator enumerator2 = array.GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        ItemSize k = (ItemSize)enumerator2.Current;
                        countsByKey[ItemKeys.ToItemKey(i, k)] = 0u;
                    }
                }
                finally
                {
                    IDisposable disposable;
                    if ((disposable = (enumerator2 as IDisposable)) != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        finally
        {
            IDisposable disposable2;
            if ((disposable2 = (enumerator as IDisposable)) != null)
            {
                disposable2.Dispose();
            }
        }
        // Listeners are attached only after seeding, and existing cubes then go through the same
        // add path as new ones.
        this.EntityRepository.AddVoxelAddedListener(new Action<Byte3, GridCellView>(OnCubeAdded));
        this.EntityRepository.AddVoxelRemovedListener(new Action<Byte3, GridCellView>(OnCubeRemoved));
        RegisterExistingCubes();
    }
    public uint GetCount(ItemDescriptor item)
    {
        return countsByKey[ItemKeys.ToItemKey(item)];
    }
    public bool IsNewCategoryBlocked(ItemDescriptor item)
    {
        // With a limit of 3 and three nonzero keys, an item whose key count is 0 is blocked, while
        // an item whose key already counts 2 is not, since it adds no new key.
        return this.activeCategoryCount >= Services.WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE && countsByKey[ItemKeys.ToItemKey(item)] == 0u;
    }
    public bool HasExceededCategoryLimit()
    {
        // The comparison is strictly greater, so sitting exactly at the limit is not reported
        // here, even though IsNewCategoryBlocked already blocks at equality.
        return this.activeCategoryCount > Services.WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE;
    }
    private void OnCubeAdded(Byte3 position, GridCellView cell)
    {
        OnCubeAdded(cell.GetTarget());
    }
    private void OnCubeAdded(CubeEntity cube)
    {
        ItemDescriptor itemDescriptor = cube.GetCubeData().itemDescriptor;
        // Cubes with no descriptor, or with one that is not activable, leave the counts and the
        // set unchanged.
        if (itemDescriptor != null && itemDescriptor.isActivable)
        {
            this.countsByKey[ItemKeys.ToItemKey(itemDescriptor)] += 1u;
            this.activableCubes.Add(cube);
            RecountActiveCategories();
        }
    }
    private void OnCubeRemoved(Byte3 position, GridCellView cell)
    {
        ItemDescriptor itemDescriptor = cell.GetTarget().GetCubeData().itemDescriptor;
        if (itemDescriptor != null && itemDescriptor.isActivable)
        {
            this.countsByKey[ItemKeys.ToItemKey(itemDescriptor)] -= 1u;
            this.activableCubes.Remove(cell.GetTarget());
            RecountActiveCategories();
        }
    }
    private void RegisterExistingCubes()
    {
        ICollection<CubeEntity> collection = this.EntityRepository.GetSelectedObjects();
        foreach (CubeEntity current in collection)
        {
            OnCubeAdded(current);
        }
    }
    private void RecountActiveCategories()
    {
        // Scans every key rather than adjusting by one, so the figure always matches the current
        // counts.
        this.activeCategoryCount = 0;
        foreach (uint current in this.countsByKey.Values)
        {
            if (current > 0u)
            {
                this.activeCategoryCount++;
            }
        }
    }
    public ActivableItemTracker()
    {
    }
}
