/*
 * Answers cube queries from an injected CubeCatalog. A cube type is available exactly when the
 * catalog contains it, and blocked is the negation of that. The category argument is not read by
 * either check.
 */
using Svelto.IoC;

sealed class AudioServiceImpl : AudioService
{
    [Inject]
    internal CubeCatalog CubeDatabase { private get; set; }

    public bool IsCubeTypeAvailable(CubeTypeID cubeType, CubeCategory category)
    {
        if (CubeDatabase.ContainsCubeType(cubeType))
            return true;

        return false;
    }

    public bool IsBlocked(CubeTypeID cubeType, CubeCategory category)
    {
        return !IsCubeTypeAvailable(cubeType, category);
    }

    public bool IsAllowed(CubeTypeID cubeType, CubeCategory category)
    {
        // The cube type is allowed only if it is active, its category matches the argument, and
        // its build visibility is Tutorial or All.
        if (CubeDatabase.GetCubeTypeData(cubeType).active && CubeDatabase.GetCubeTypeData(cubeType).cubeData.category == category)
        {
            if (CubeDatabase.GetBuildVisibility(cubeType) == BuildVisibility.Tutorial || CubeDatabase.GetBuildVisibility(cubeType) == BuildVisibility.All)
                return true;
        }

        return false;
    }
}
