/*
 * A plain data holder pairing a cube type with a numeric ID.
 */
using UnityEngine;

internal sealed class CubeStock
{
	public CubeTypeID cubeTypeID;
	public uint ID;
}
