/*
 * Gives separate effect prefabs for the local player, allies and enemies.
 */
using UnityEngine;

interface IEffectPrefabs
{
    GameObject LocalPlayerEffectPrefab { get; }

    GameObject AllyEffectPrefab { get; }

    GameObject EnemyEffectPrefab { get; }
}
