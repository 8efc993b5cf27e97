/*
 * Stores corner bounds for each player and answers distance questions against them.
 * IsWithinBoundsAt moves a query point into the player's local frame and shifts the stored corners
 * by the same position offset. It then compares the squared distance from the point to that box
 * with the radius. IsWithinRange instead measures from the player's transform position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class TargetVisibilityTracker
{
	public void RegisterTargetBounds(int playerId, IEnumerable<CubeOrientationData> cubes)
	{
		TargetBounds value = new TargetBounds
		{
			bounds = TargetGridMath.GetMinMaxWorldCorners(cubes, TargetType.Player)
		};
		// Dictionary.Add throws ArgumentException if playerId is already registered.
		this.targets.Add(playerId, value);
	}

	public bool IsRegistered(int playerId)
	{
		return this.targets.ContainsKey(playerId);
	}

	public bool IsWithinRange(int playerId, Vector3 position, float radius)
	{
		Vector3 position2 = this.TransformProvider.GetPosition(TargetType.Player, playerId);
		float sqrMagnitude = (position - position2).sqrMagnitude;
		// The squared distance is compared with radius as given. A point 3 units away yields 9,
		// which passes only if radius is at least 9.
		return sqrMagnitude <= radius;
	}

	public bool IsWithinBoundsAt(int playerId, Vector3 position, float radius)
	{
		Vector3 position2 = this.ToLocalSpace(playerId, position);
		Vector3[] array = this.GetLocalMinMax(playerId);
		return this.IsWithinBounds(playerId, position2, radius, array);
	}

	private Vector3 ToLocalSpace(int playerId, Vector3 location)
	{
		// The origin is the transform position plus the rotated PositionProvider offset. The
		// inverse rotation then expresses the offset in the target's axes.
		Vector3 vector = this.TransformProvider.GetPosition(TargetType.Player, playerId) + this.TransformProvider.GetRotation(TargetType.Player, playerId) * this.PositionProvider.GetPosition(playerId);
		return Quaternion.Inverse(this.TransformProvider.GetRotation(TargetType.Player, playerId)) * (location - vector);
	}

	private Vector3[] GetLocalMinMax(int playerId)
	{
		Vector3[] array = new Vector3[2];
		// Copies only the first two corners, used as min and max, so the stored bounds stay
		// unchanged. An unregistered playerId throws KeyNotFoundException.
		Array.Copy(this.targets[playerId].bounds, array, 2);
		Vector3 b = this.PositionProvider.GetPosition(playerId);
		for (int i = 0; i < array.Length; i++)
		{
			array[i] -= b;
		}
		return array;
	}

	/// <summary>
	/// Sums the squared gap on each axis where the point lies outside the box; a point inside gives
	/// 0. With min (0,0,0), max (2,2,2) and point (3,1,-1) the sum is 1 + 0 + 1 = 2, compared with
	/// radius unsquared.
	/// </summary>
	private bool IsWithinBounds(int playerId, Vector3 position, float radius, Vector3[] spawnProtectedMinMax)
	{
		float num = 0f;
		if (position.x < spawnProtectedMinMax[0].x)
		{
			num += this.Square(position.x - spawnProtectedMinMax[0].x);
		}
		else if (position.x > spawnProtectedMinMax[1].x)
		{
			num += this.Square(position.x - spawnProtectedMinMax[1].x);
		}
		if (position.y < spawnProtectedMinMax[0].y)
		{
			num += this.Square(position.y - spawnProtectedMinMax[0].y);
		}
		else if (position.y > spawnProtectedMinMax[1].y)
		{
			num += this.Square(position.y - spawnProtectedMinMax[1].y);
		}
		if (position.z < spawnProtectedMinMax[0].z)
		{
			num += this.Square(position.z - spawnProtectedMinMax[0].z);
		}
		else if (position.z > spawnProtectedMinMax[1].z)
		{
			num += this.Square(position.z - spawnProtectedMinMax[1].z);
		}
		return num <= radius;
	}

	private float Square(float f)
	{
		return f * f;
	}

	public void DisableTarget(int playerId)
	{
		this.SetTargetDisabled(playerId);
	}

	private void SetTargetDisabled(int playerId)
	{
		this.targets[playerId].isEnabled = false;
	}

	[Inject]
	public PositionStore PositionProvider
	{
		private get
		{
			return this.positionProvider;
		}
		set
		{
			this.positionProvider = value;
		}
	}

	[Inject]
	public TargetTransformCache TransformProvider
	{
		private get
		{
			return this.transformProvider;
		}
		set
		{
			this.transformProvider = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PositionStore positionProvider;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetTransformCache transformProvider;

	private Dictionary<int, TargetBounds> targets = new Dictionary<int, TargetBounds>();
}
