/*
 * Returns an array of SpawningPoints and a SpawnPointsType.
 */
using SpawnPoints;
using UnityEngine;
using Simulation;

interface ISpawnPointSource
{
    SpawningPoint[] GetSpawningPoints();
    SpawnPointsType GetSpawnPointsType();
}
