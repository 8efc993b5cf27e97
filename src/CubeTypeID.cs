using System;

/// <summary>
/// The id of a type of cube, as the server and the cube database know it. Converts to and from its
/// number explicitly, and compares by that number.
/// </summary>
public struct CubeTypeID : IEquatable<CubeTypeID>
{
	/// <summary>
	/// No type of cube has this id; it is also the default value.
	/// </summary>
	public static readonly CubeTypeID INVALID = new CubeTypeID(0u);

	public uint ID;

	public CubeTypeID(uint id)
	{
		ID = id;
	}

	public static explicit operator CubeTypeID(uint id)
	{
		return new CubeTypeID(id);
	}

	public static explicit operator uint(CubeTypeID cubeType)
	{
		return cubeType.ID;
	}

	public static bool operator ==(CubeTypeID a, CubeTypeID b)
	{
		return a.ID == b.ID;
	}

	public static bool operator !=(CubeTypeID a, CubeTypeID b)
	{
		return a.ID != b.ID;
	}

	public bool Equals(CubeTypeID other)
	{
		return ID == other.ID;
	}

	public override bool Equals(object obj)
	{
		return obj is CubeTypeID && Equals((CubeTypeID)obj);
	}

	public override int GetHashCode()
	{
		return ID.GetHashCode();
	}

	public override string ToString()
	{
		return ID.ToString();
	}
}
