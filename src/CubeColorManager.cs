/// <summary>
/// Keeps cube GameObjects' colors and validity flags in step with the injected cube registry. After
/// injection it subscribes three handlers to the registry and sets two global shader keywords, and
/// on framework destruction it unsubscribes those handlers. Validity is reference-counted per cube
/// in llz, so only a transition between zero and one changes the visual flag. Each visual update
/// first calls the cache's ajcv; when that returns true, the cube goes to ajcw instead of its voxel
/// GameObject being touched.
/// </summary>
internal sealed class CubeColorManager : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeRegistry2 cubeRegistry;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IVoxelGrid voxelGrid;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeCache cubeCache;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeColorUpdaterRegistry colorUpdaterRegistry;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WorldSwitchNotifier worldSwitchNotifier;

    /// <summary>
    /// The constructor sets this to an empty lambda, so UpdateCubeColor can invoke it with no
    /// listeners added. That lambda is never exposed, so it cannot be removed.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Action destroyedListeners;

    private Svelto.DataStructures.FasterList<CubeEntity> pendingColorCubes;

    [Svelto.IoC.InjectAttribute]
    internal CubeRegistry2 Rn {
        private get {
            return cubeRegistry;
        }
        set {
            cubeRegistry = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal IVoxelGrid oa2 {
        private get {
            return voxelGrid;
        }
        set {
            voxelGrid = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal CubeCache djh2 {
        private get {
            return cubeCache;
        }
        set {
            cubeCache = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal CubeColorUpdaterRegistry apc2 {
        get {
            return colorUpdaterRegistry;
        }
        private set {
            colorUpdaterRegistry = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal WorldSwitchNotifier doz2 {
        get {
            return worldSwitchNotifier;
        }
        private set {
            worldSwitchNotifier = value;
        }
    }

    public CubeColorManager() {
        destroyedListeners = () => { };
        pendingColorCubes = new Svelto.DataStructures.FasterList<CubeEntity>();
    }

    public void AddDestroyedListener(System.Action listener) {
        System.Action action = destroyedListeners;
        System.Action action2;
        do {
            action2 = action;
            // CompareExchange publishes the combined delegate only if the field still holds the
            // value it was built from. Otherwise it returns the newer value and the loop retries,
            // so concurrent adds or removes are not lost.
            action = System.Threading.Interlocked.CompareExchange<System.Action>(ref destroyedListeners, (System.Action)System.Delegate.Combine(action2, listener), action);
        } while (action != action2);
    }

    public void RemoveDestroyedListener(System.Action listener) {
        System.Action action = destroyedListeners;
        System.Action action2;
        do {
            action2 = action;
            action = System.Threading.Interlocked.CompareExchange<System.Action>(ref destroyedListeners, (System.Action)System.Delegate.Remove(action2, listener), action);
        } while (action != action2);
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        Rn.knw(OnCubesChanged);
        Rn.knu(OnCubesValidated);
        Rn.kns(OnCubesInvalidated);
        InitShaderKeywords();
    }

    private void InitShaderKeywords() {
        UnityEngine.Shader.DisableKeyword(StringLookup.Lookup(1458719323));
        UnityEngine.Shader.EnableKeyword(StringLookup.Lookup(1458719305));
    }

    /// <summary>
    /// Removes the three handlers that were registered after injection, each through its own
    /// registry method.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        Rn.knv(OnCubesValidated);
        Rn.knt(OnCubesInvalidated);
        Rn.knx(OnCubesChanged);
    }

    /// <summary>
    /// A changed cube takes the invalidation path and gains one llz count, just like an invalidated
    /// cube.
    /// </summary>
    private void OnCubesChanged(Svelto.DataStructures.FasterList<CubeEntity> cubes) {
        OnCubesInvalidated(cubes);
    }

    internal void OnCubeRemoved(CubeEntity cube) {
    }

    internal void ApplyCubeColor(CubeEntity cube) {
        UnityEngine.GameObject cubeObject = oa2.GetVoxelObject(cube.gridPosition);
        cubeObject.GetComponent<Mothership.CubeColorUpdater>().SetColor(cube.ColorScheme);
    }

    private void OnCubesInvalidated(Svelto.DataStructures.FasterList<CubeEntity> cubes) {
        SetCubeValidity(cubes, false);
    }

    private void OnCubesValidated(Svelto.DataStructures.FasterList<CubeEntity> cubes) {
        SetCubeValidity(cubes, true);
    }

    internal void SetCubeValidity(UnityEngine.GameObject cubeObject, bool isValid) {
        // The local position is converted using the Player target type. A position with no cell
        // returns early and leaves llz untouched.
        Int3 coord = TargetGridMath.ToVoxelCoord(cubeObject.transform.localPosition, Simulation.Hardware.Weapons.TargetType.Player);
        GridCellView cell = oa2.GetCellView(coord);
        if (cell == null) {
            return;
        }
        CubeEntity cube = cell.GetTarget();
        // llz counts outstanding invalidations, and the flag flips only on transitions. Example:
        // two invalidations take llz from 0 to 2 and mark the cube invalid once. The first
        // validation only lowers llz to 1; the second marks the cube valid and leaves llz at 0.
        if ((isValid && cube.llz == 1) || (!isValid && cube.llz == 0)) {
            if (djh2.ajcv(cube) == false) {
                cubeObject.GetComponent<Mothership.CubeColorUpdater>().isValid = isValid;
            } else {
                djh2.ajcw(cube);
            }
        }
        if (isValid) {
            // The count never drops below zero, so extra validations have no effect.
            if (cube.llz > 0) {
                cube.llz--;
            }
        } else {
            cube.llz++;
        }
    }

    private void SetCubeValidity(Svelto.DataStructures.FasterList<CubeEntity> cubes, bool isValid) {
        // Cubes for which ajcv returns true are gathered into a fresh list and passed to ajcw in
        // one call after the loop.
        Svelto.DataStructures.FasterList<CubeEntity> cachedCubes = new Svelto.DataStructures.FasterList<CubeEntity>();
        for (int i = 0; i < cubes.Count; i++) {
            CubeEntity cube = cubes[i];
            if ((isValid && cube.llz == 1) || (!isValid && cube.llz == 0)) {
                if (djh2.ajcv(cube) == false) {
                    UnityEngine.GameObject gameObject = oa2.GetVoxelObject(cubes[i].gridPosition);
                    gameObject.GetComponent<Mothership.CubeColorUpdater>().isValid = isValid;
                } else {
                    cachedCubes.Add(cube);
                }
            }
            if (isValid) {
                if (cube.llz > 0) {
                    cube.llz--;
                }
            } else {
                cube.llz++;
            }
        }
        if (cachedCubes.Count > 0) {
            djh2.ajcw(cachedCubes);
        }
    }

    public void UpdateCubeColor(CubeEntity cube, ColorSchemeData color) {
        // Every call first invokes all listeners added through AddDestroyedListener, before any
        // color is applied.
        destroyedListeners();
        if (djh2.ajcv(cube) == false) {
            UnityEngine.GameObject gameObject = oa2.GetVoxelObject(cube.gridPosition);
            // The passed color goes to the GameObject but is not stored in cube.ColorScheme.
            gameObject.GetComponent<Mothership.CubeColorUpdater>().SetColor(color);
        } else {
            djh2.ajcw(cube);
        }
    }

    internal void ApplyCubeColors(Svelto.DataStructures.FasterList<CubeEntity> cubes) {
        // One field list is reused here: it is cleared at the start of each call, and the same
        // instance is handed to ajcw.
        pendingColorCubes.FastClear();
        for (int i = 0; i < cubes.Count; i++) {
            CubeEntity cube = cubes[i];
            if (djh2.ajcv(cube) == false) {
                UnityEngine.GameObject gameObject = oa2.GetVoxelObject(cube.gridPosition);
                gameObject.GetComponent<Mothership.CubeColorUpdater>().SetColor(cube.ColorScheme);
            } else {
                pendingColorCubes.Add(cube);
            }
        }
        if (pendingColorCubes.Count > 0) {
            djh2.ajcw(pendingColorCubes);
        }
    }
}
