/*
 * Sealed, serializable WeaponRaycast subtype that adds no members of its own.
 */
using System;
using UnityEngine;

#pragma warning disable 618
[Serializable]
public sealed class AIWeaponRaycast : WeaponRaycast
{
    
}
#pragma warning restore 618	
