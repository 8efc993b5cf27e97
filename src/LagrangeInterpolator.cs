/*
 * Evaluates the Lagrange polynomial through the points (times[i], values[i]) at a given time, for
 * floats, Vector3s and quaternions. Each value is multiplied by the product of (time − times[j]) /
 * (times[i] − times[j]) over every other sample, and the products are summed. Mismatched or empty
 * arrays give zero, or identity for quaternions. A single sample is returned unchanged.
 */
using UnityEngine;

internal sealed class LagrangeInterpolator
{
	public static float Interpolate(float[] times, float[] values, float time)
	{
		if (times.Length != values.Length)
		{
			return 0f;
		}
		int count = times.Length;
		if (count <= 0)
		{
			return 0f;
		}
		if (count == 1)
		{
			return values[0];
		}
		// offsets[j] is reused as the numerator factor for every i, so it is computed once.
		float[] offsets = new float[count];
		for (int i = 0; i < count; i++)
		{
			offsets[i] = time - times[i];
		}
		float result = 0f;
		for (int i = 0; i < count; i++)
		{
			float weight = 1f;
			for (int j = 0; j < count; j++)
			{
				if (i == j)
				{
					continue;
				}
				// Two equal times would give a zero divisor, so the float version returns 0
				// instead.
				if (times[i] == times[j])
				{
					return 0f;
				}
				// Example: times {0,1}, values {2,4}, time 0.5. Each weight is 0.5, so the result
				// is 3.
				weight *= offsets[j] / (times[i] - times[j]);
			}
			result += weight * values[i];
		}
		return result;
	}

	public static Vector3 Interpolate(float[] times, Vector3[] values, float time)
	{
		if (times.Length != values.Length)
		{
			return Vector3.zero;
		}
		int count = times.Length;
		if (count <= 0)
		{
			return Vector3.zero;
		}
		if (count == 1)
		{
			return values[0];
		}
		Vector3 result = Vector3.zero;
		for (int i = 0; i < count; i++)
		{
			float numerator = 1f;
			float denominator = 1f;
			for (int j = 0; j < count; j++)
			{
				if (i != j)
				{
					numerator *= time - times[j];
					denominator *= times[i] - times[j];
				}
			}
			result += (numerator / denominator) * values[i];
		}
		return result;
	}

	public static Quaternion Interpolate(float[] times, Quaternion[] values, float time)
	{
		if (times.Length != values.Length)
		{
			return Quaternion.identity;
		}
		int count = times.Length;
		if (count <= 0)
		{
			return Quaternion.identity;
		}
		if (count == 1)
		{
			return values[0];
		}
		// Components are summed independently from a zero quaternion, and the result is not
		// normalized.
		Quaternion result = new Quaternion(0f, 0f, 0f, 0f);
		for (int i = 0; i < count; i++)
		{
			float numerator = 1f;
			float denominator = 1f;
			for (int j = 0; j < count; j++)
			{
				if (i != j)
				{
					numerator *= time - times[j];
					denominator *= times[i] - times[j];
				}
			}
			float weight = numerator / denominator;
			result.x += weight * values[i].x;
			result.y += weight * values[i].y;
			result.z += weight * values[i].z;
			result.w += weight * values[i].w;
		}
		return result;
	}
}
