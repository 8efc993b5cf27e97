/*
 * Decides whether a cube type may be built in a given category by reading cube data and build
 * visibility from the injected catalog.
 */
using Svelto.IoC;

// ReSharper disable once CheckNamespace
sealed class CubeBuildRule : AudioService
{
	CubeCatalog _cubeDatabase;

	[Inject]
	internal CubeCatalog CubeDatabase
	{
		private get { return _cubeDatabase;  }
		set { _cubeDatabase = value;  }
	}
    
	public bool IsBlocked (CubeTypeID cubeTypeId, CubeCategory cubeCategory) {
		return false;
	}

	/// <summary>
	/// True only when the type is active, its category equals the one asked for, and its build
	/// visibility is Mothership or All; &amp;&amp; stops at the first false check.
	/// </summary>
	public bool IsAllowed (CubeTypeID cubeTypeId, CubeCategory cubeCategory) {
		return CubeDatabase.GetCubeTypeData(cubeTypeId).active 
			&& CubeDatabase.GetCubeTypeData(cubeTypeId).cubeData.category == cubeCategory
			&& (CubeDatabase.GetBuildVisibility(cubeTypeId) == BuildVisibility.Mothership 
					|| CubeDatabase.GetBuildVisibility(cubeTypeId) == BuildVisibility.All);
	}
}
