using System;
using UnityEngine;

/// <summary>
/// Packs the floats of network messages into 16-bit steps (or 8-bit ones) and back. A precision
/// names the range that the packed value spans: a value v packs to v / range of the largest step,
/// so a value outside the range is clamped to its end. Pack and unpack with the same precision.
/// </summary>
public static class Compression
{
	/// <summary>
	/// The range, in the value's own units, that a packed value spans either side of zero.
	/// </summary>
	public enum FloatPrecision
	{
		Low = 4,
		Rotation = 4,
		RotationScale = 4,
		Direction = 4,
		Byte = 4,
		Error4 = 4,
		High = 768,
		Position = 768,
		PositionScale = 768,
		Motion = 768,
		CenterOfMass = 768,
		Gizmo = 768
	}

	/// <summary>
	/// A vector packed into three 16-bit steps.
	/// </summary>
	public struct CubeVector
	{
		public short x;
		public short y;
		public short z;
	}

	/// <summary>
	/// A rotation packed as the x, y and z of its quaternion; w is made again from them on
	/// unpacking, taken as positive.
	/// </summary>
	public struct PackedRotation
	{
		public short x;
		public short y;
		public short z;
	}

	public static short CompressFloat(float value, FloatPrecision precision)
	{
		double steps = Math.Round(value / (double)(int)precision * short.MaxValue);
		return (short)Math.Max(-short.MaxValue, Math.Min(short.MaxValue, steps));
	}

	public static float DecompressFloat(short value, FloatPrecision precision)
	{
		return (float)(value * (double)(int)precision / short.MaxValue);
	}

	public static CubeVector CompressVector(Vector3 value, FloatPrecision precision)
	{
		CubeVector packed = new CubeVector();
		packed.x = CompressFloat(value.x, precision);
		packed.y = CompressFloat(value.y, precision);
		packed.z = CompressFloat(value.z, precision);
		return packed;
	}

	public static Vector3 DecompressVector(CubeVector value, FloatPrecision precision)
	{
		return new Vector3(DecompressFloat(value.x, precision), DecompressFloat(value.y, precision), DecompressFloat(value.z, precision));
	}

	/// <summary>
	/// A quaternion and its negation are the same rotation, so the one with a positive w is packed.
	/// </summary>
	public static PackedRotation CompressRotation(Quaternion value, FloatPrecision precision)
	{
		float sign = value.w < 0f ? -1f : 1f;
		PackedRotation packed = new PackedRotation();
		packed.x = CompressFloat(value.x * sign, precision);
		packed.y = CompressFloat(value.y * sign, precision);
		packed.z = CompressFloat(value.z * sign, precision);
		return packed;
	}

	public static Quaternion DecompressRotation(PackedRotation value, FloatPrecision precision)
	{
		float x = DecompressFloat(value.x, precision);
		float y = DecompressFloat(value.y, precision);
		float z = DecompressFloat(value.z, precision);
		float w = (float)Math.Sqrt(Math.Max(0.0, 1.0 - x * x - y * y - z * z));
		return new Quaternion(x, y, z, w);
	}

	/// <summary>
	/// Packs into one byte: 0 is the bottom of the range, 255 its top.
	/// </summary>
	public static byte klg(float value, FloatPrecision precision)
	{
		double unit = Math.Max(-1.0, Math.Min(1.0, value / (double)(int)precision));
		return (byte)Math.Round((unit + 1.0) * 127.5);
	}

	public static float klh(byte value, FloatPrecision precision)
	{
		return (float)((value / 127.5 - 1.0) * (int)precision);
	}

}
