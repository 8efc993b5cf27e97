/*
 * Per-cube forge definition, price and rarity lookups, a non-generic enumerator over cubes, and a
 * HasCubes check.
 */
using System.Collections;

internal interface ICubeForgeService
{
    CubeForgeState GetCubeDefinition(CubeTypeID cubeType);
    long GetCubePrice(CubeTypeID cubeType);
    Loot.CubeRarity GetCubeRarity(CubeTypeID cubeType);
    IEnumerator GetCubeEnumerator();
    bool HasCubes();
}
