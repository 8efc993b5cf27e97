/*
 * Creates cube GameObjects for placement and for previews. Build and the CubeFactory.CreateCube
 * interface both take an instance from the injected GameObjectPool, keyed by the cube type's ID
 * string, and then place it at the given position and rotation. On a pool request, GetFromPool
 * also supplies a factory that builds a fresh cube from the type's prefab data. BuildPreview
 * instead calls the base class's CreateCubeObject, removes DestroyOnDummyCube children unless the
 * preview is for the cube tool, and switches any ghost-cube collision component to its ghost
 * colliders. The pool must be injected before Build or CreateCube is called.
 */
using System;
using System.Diagnostics;
using Simulation.Hardware.Weapons;
using UnityEngine;
using Object = UnityEngine.Object;

class CubeFactory2 : CubeFactoryBase,
    ShipPrefabResolver,
    CubeFactory
{
    [Svelto.IoC.Inject]
    internal GameObjectPool CubePool
    {
        get
        {
            return _pool;
        }
        set
        {
            _pool = value;
        }
    }
    
    /// <summary>
    /// Tells the base class that this factory pools its cubes, by returning true.
    /// </summary>
    protected override bool UsesPooling()
    {
        return true;
    }

    /// <summary>
    /// Position and rotation are set on the pooled instance after GetFromPool has already activated
    /// and renamed it.
    /// </summary>
    public GameObject Build(CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
    {
        var cube = GetFromPool(cubeType);
        var tr = cube.transform;
        tr.position = position;
        tr.rotation = rotation;
        return cube;
    }
    
    /// <summary>
    /// The cubes that the garage and build mode create come from the pool.
    /// </summary>
    GameObject CubeFactory.CreateCube(CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
    {
        return Build(cubeType, position, rotation, targetType);
    }

    public GameObject BuildPreview (CubeTypeID cubeType, bool isCubeTool)
    {
    	GameObject cube = CreateCubeObject( cubeType, true );

    	disableCubeDestruction(cube, isCubeTool);
        disableCubeColliderForModules( cube );
    	
    	return cube;
    }

	/// <summary>
	/// Destroys every DestroyOnDummyCube child object at once with DestroyImmediate when the
	/// preview is not for the cube tool; for the cube tool the listeners are left in place.
	/// </summary>
	private void disableCubeDestruction(GameObject cube, bool isCubeTool)
	{
		DestroyOnDummyCube[] destroyOnDummyListeners = cube.GetComponentsInChildren<DestroyOnDummyCube>();

		foreach ( var destroyOnDummyListener in destroyOnDummyListeners )
    	{
    		if(!isCubeTool)
				Object.DestroyImmediate(destroyOnDummyListener.gameObject);
    	}
	}

    private void disableCubeColliderForModules(GameObject cube)
    {
        var ghostCubeSpecificCollider = cube.GetComponentInChildren<Mothership.GhostCubeSpecificCollision>();
        if (ghostCubeSpecificCollider != null)
            ghostCubeSpecificCollider.SwitchToGhostCubeColliders();
    }

    /// <summary>
    /// The pool key is the decimal text of the cube type ID, so ID 42 gives the key "42". The
    /// lambda is handed to the pool as the way to build a new instance for that key.
    /// </summary>
    GameObject GetFromPool(CubeTypeID cubeType)
    {
        string key = cubeType.ID.ToString();

        // A new instance is built from the prefab's editor cube. It gets its own CubeInstance
        // initialised from the prefab's and a CubeColorUpdater, and is parented under the layout
        // adjuster's transform.
        var cube = _pool.Use(key, () => {
            CubeTypeData data = CubeDatabase.GetCubeTypeData(cubeType);
            var cubeInstance = data.prefab.GetComponent<CubeInstance>();
            
            var result = CubeBuilder.Build(cubeInstance.editorCube);
            var instance = result.AddComponent<CubeInstance>();
            instance.Init(cubeInstance);
            result.AddComponent<Mothership.CubeColorUpdater>();
            result.transform.parent = CubeLayoutAdjusterHost.GetInstance().GetAdjusterTransform();
            return result;
        });
        
        // Activation and naming run on every call, so a reused instance ends up with the same
        // active state and key name as a freshly built one.
        cube.SetActive(true);
        cube.name = key;

        return cube;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    GameObjectPool _pool;
}
