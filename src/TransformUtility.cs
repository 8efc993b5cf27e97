using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Helpers that the game shares: the root and the body of a machine from any of its parts, range
/// checks, random order, and the numbers of the league screens.
/// </summary>
internal static partial class TransformUtility
{
	/// <summary>
	/// The top of the hierarchy that a part of a machine sits in, which the target registry knows the
	/// machine by.
	/// </summary>
	public static Transform RetrieveObjectParentTransform(Transform transform)
	{
		return transform.root;
	}

	public static GameObject GetRoot(Transform transform)
	{
		return RetrieveObjectParentTransform(transform).gameObject;
	}

	/// <summary>
	/// The body that a part of a machine moves with, or null for a part of the scenery.
	/// </summary>
	public static Rigidbody peu(Transform transform)
	{
		return transform.GetComponentInParent<Rigidbody>();
	}

	/// <summary>
	/// The object that carries the weapon's raycast, under the weapon or under its machine.
	/// </summary>
	public static GameObject GetRaycastObject(Transform weapon)
	{
		WeaponRaycast raycast = weapon.GetComponentInChildren<WeaponRaycast>() ?? GetRoot(weapon).GetComponentInChildren<WeaponRaycast>();
		return raycast != null ? raycast.gameObject : null;
	}

	public static Transform FindChild(Transform node)
	{
		return node.GetChild(0);
	}

	public static bool IsWithinRadius(Vector3 position, Vector3 centre, float radius)
	{
		return (position - centre).sqrMagnitude <= radius * radius;
	}

	/// <summary>
	/// Puts the values in a random order, each order as likely as any other.
	/// </summary>
	public static void Shuffle(FasterList<int> values)
	{
		for (int i = values.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int value = values[i];
			values[i] = values[j];
			values[j] = value;
		}
	}

	/// <summary>
	/// Removes the element at the index, which must be in the list.
	/// </summary>
	public static void EliminateStrict<T>(List<T> list, int index)
	{
		if (index < 0 || index >= list.Count)
			throw new ArgumentOutOfRangeException("index");
		list.RemoveAt(index);
	}

	/// <summary>
	/// A blank texture that a downloaded or saved image is loaded into.
	/// </summary>
	public static Texture2D pfe()
	{
		return new Texture2D(2, 2);
	}

	/// <summary>
	/// League points as whole points.
	/// </summary>
	public static int pfc(double points)
	{
		return (int)Math.Round(points);
	}

	public static string FormatLeaguePoints(int points)
	{
		return points.ToString();
	}

	public static string GetELORatingString(double rating)
	{
		return ((int)Math.Round(rating)).ToString();
	}
}
