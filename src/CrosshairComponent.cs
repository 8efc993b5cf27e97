/*
 * Supplies a material plus two int property ids named health and crack.
 */
using UnityEngine;

interface CrosshairComponent
{
    Material material { get; }

    int healthPropertyId { get; }

    int crackPropertyId { get; }
}
