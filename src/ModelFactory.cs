using UnityEngine;

/// <summary>
/// Component of a weapon that gives the prefab of its projectile: one for the weapon that the local
/// player owns (__n0ef28eb20257020c4470a87c), one for the others (__n1bf6349fddf2b2ebea965fa2).
/// </summary>
internal interface ModelFactory
{
    GameObject __n0ef28eb20257020c4470a87c();
    GameObject __n1bf6349fddf2b2ebea965fa2();
}
