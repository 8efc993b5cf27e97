/*
 * Carries a teleport's destination, distance, timer and activation flag, with dispatchers named
 * for its start and end.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

interface ArenaSettings
{
    Dispatcher<ArenaSettings, int> teleportStarted { get; }

    Dispatcher<ArenaSettings, int> teleportEnded { get; }

    Vector3 destination { get; set; }

    float distance { get; set; }

    float teleportTimer { get; set; }

    bool teleportActivated { get; set; }
}
