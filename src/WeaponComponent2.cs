/*
 * Read-only team and enemy colours.
 */
using UnityEngine;

internal interface WeaponComponent2
{
    Color teamColor { get; }
    Color enemyColor { get; }
}
