/*
 * Read-only teleport effect objects in two matching sets, one for allies and one for enemies. Each
 * set has a start, trail, glowing centre and end effect.
 */
using UnityEngine;

internal interface ChunkMesh
{
    GameObject teleportStartEffectAlly { get; }
    GameObject teleportTrailEffectAlly { get; }
    GameObject teleportGlowingCenterEffectAlly { get; }
    GameObject teleportEndEffectAlly { get; }
    GameObject teleportStartEffectEnemy { get; }
    GameObject teleportTrailEffectEnemy { get; }
    GameObject teleportGlowingCenterEffectEnemy { get; }
    GameObject teleportEndEffectEnemy { get; }
}
