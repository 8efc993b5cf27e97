/*
 * Assigns sides and facings to a machine's movement parts from their cube grid positions.
 * InitialiseMachine runs separate passes for wheels, tank tracks, thrusters, legs and rotors. Each
 * pass collects its component type from the controller transforms, bounds their grid x and z with
 * CheckGridLocation, and takes the midpoint. It then sets side, face, mirroring or stack index on
 * each part. The cubeGridLocation and gridVector fields are scratch values overwritten for every
 * part, so only what is written onto the components carries over between passes.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware.Movement.TankTracks;
using Simulation.Hardware.Movement.Thruster;
using Simulation.Hardware.Movement.Wheeled.Wheels;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MachineSideInitialiser
{
	public void InitialiseMachine(FasterList<Transform> controllers)
	{
		this.InitialiseWheels(controllers);
		this.InitialiseTankTracks(controllers);
		this.InitialiseThrusters(controllers);
		this.InitialiseLegs(controllers);
		this.InitialiseRotors(controllers);
	}

	private void InitialiseWheels(FasterList<Transform> controllers)
	{
		List<WheelComponentImplementor> list = this.GetWheels(controllers);
		// Both bounds start at -Int3.one, which CheckGridLocation reads as no part seen yet. With
		// no wheels they stay at -1 and both loops do nothing.
		Int3 @int = -Int3.one;
		Int3 int2 = -Int3.one;
		for (int i = 0; i < list.Count; i++)
		{
			WheelComponentImplementor wheelComponentImplementor = list[i];
			this.cubeGridLocation = wheelComponentImplementor.GetComponent<CubeGridLocation>();
			this.gridVector = this.cubeGridLocation.gridLocation;
			// The grid position is stored on the wheel so the second loop can read it back without
			// looking up the component again.
			wheelComponentImplementor.gridPosition = this.gridVector;
			this.CheckGridLocation(ref @int, ref int2, this.gridVector);
		}
		// This is an integer midpoint of the z extent, truncated. Wheels spanning z 2 to 5 give 3,
		// so z 2 is set to Rear, while z 3, 4 and 5 get no WheelSide call.
		int num = (@int.z + int2.z) / 2;
		// The x midpoint stays fractional, and a wheel exactly on it goes Right. With x from 1 to
		// 4 the midpoint is 2.5, so x 1 and 2 are Left and x 3 and 4 are Right; with x from 1 to
		// 3, the wheel at 2 is Right.
		float num2 = (float)(@int.x + int2.x) / 2f;
		for (int j = 0; j < list.Count; j++)
		{
			WheelComponentImplementor wheelComponentImplementor2 = list[j];
			this.gridVector = wheelComponentImplementor2.gridPosition;
			float num3 = (float)this.gridVector.z;
			if (num3 < (float)num)
			{
				wheelComponentImplementor2.InitialiseMachineSide(WheelSide.Rear);
			}
			float num4 = (float)this.gridVector.x;
			if (num4 >= num2)
			{
				wheelComponentImplementor2.InitialiseMachineSide(LateralSide.Right);
			}
			else
			{
				wheelComponentImplementor2.InitialiseMachineSide(LateralSide.Left);
			}
		}
	}

	private void InitialiseTankTracks(FasterList<Transform> controllers)
	{
		List<TankTrackComponentImplementor> list = this.GetTankTracks(controllers);
		Vector3 right = Vector3.right;
		Int3 @int = -Int3.one;
		Int3 int2 = -Int3.one;
		foreach (TankTrackComponentImplementor tankTrackComponentImplementor in list)
		{
			this.cubeGridLocation = tankTrackComponentImplementor.GetComponent<CubeGridLocation>();
			// The track's grid cell is shifted along its local up by distanceToCentreLine before
			// bounding. The second loop recomputes the same offset, so both loops see the same
			// cell.
			this.gridVector = this.cubeGridLocation.gridLocation + (Byte3)new Int3(tankTrackComponentImplementor.transform.up * tankTrackComponentImplementor.distanceToCentreLine);
			this.CheckGridLocation(ref @int, ref int2, this.gridVector);
			TankTrackGraphicsComponentImplementor component = tankTrackComponentImplementor.GetComponent<TankTrackGraphicsComponentImplementor>();
			// Mathf.Sign gives -1 or 1 (1 for zero), so the scroll scale flips for tracks whose up
			// points against world right.
			component.SetWheelScrollScale(Mathf.Sign(Vector3.Dot(tankTrackComponentImplementor.transform.up, right)));
		}
		int num = (@int.x + int2.x) / 2;
		foreach (TankTrackComponentImplementor tankTrackComponentImplementor2 in list)
		{
			this.cubeGridLocation = tankTrackComponentImplementor2.GetComponent<CubeGridLocation>();
			this.gridVector = this.cubeGridLocation.gridLocation + (Byte3)new Int3(tankTrackComponentImplementor2.transform.up * tankTrackComponentImplementor2.distanceToCentreLine);
			// flag marks a track on the outermost x column on either side.
			bool flag = this.gridVector.x == @int.x || this.gridVector.x == int2.x;
			// Outermost tracks only need to be past the integer midpoint; inner ones must be more
			// than one cell past it. With x from 2 to 8 the midpoint is 5, so 8 and 7 are Right, 6
			// and 5 are Centre, and 2 is Left. With x 4 and 5 the midpoint is 4, so 5 is Right and
			// 4, sitting on it, is Centre.
			if ((this.gridVector.x > num && flag) || this.gridVector.x > num + 1)
			{
				tankTrackComponentImplementor2.InitialiseMachineSide(MachineSide.Right);
			}
			else if ((this.gridVector.x < num && flag) || this.gridVector.x < num - 1)
			{
				tankTrackComponentImplementor2.InitialiseMachineSide(MachineSide.Left);
			}
			else
			{
				tankTrackComponentImplementor2.InitialiseMachineSide(MachineSide.Centre);
			}
		}
	}

	private void InitialiseThrusters(FasterList<Transform> controllers)
	{
		Int3 @int = -Int3.one;
		Int3 int2 = -Int3.one;
		List<ThrusterComponentImplementor> list = this.GetThrusters(controllers);
		foreach (ThrusterComponentImplementor thrusterComponentImplementor in list)
		{
			this.cubeGridLocation = thrusterComponentImplementor.GetComponent<CubeGridLocation>();
			this.CheckGridLocation(ref @int, ref int2, this.cubeGridLocation.gridLocation);
		}
		int num = (@int.z + int2.z) / 2;
		float num2 = (@int.x + int2.x) * 0.5f;
		foreach (ThrusterComponentImplementor thrusterComponentImplementor2 in list)
		{
			this.PokeThruster(thrusterComponentImplementor2, num, num2);
		}
	}

	/// <summary>
	/// The thruster direction is classified by the first world axis whose dot product with it
	/// exceeds 0.9, checked in the order forward, back, up, down, right, left. A direction near
	/// none of them gets no SetFacingDirection call. Front and back use the single-face overload.
	/// The other four pass three faces, one of which depends on whether the thruster's grid z is at
	/// or past centreOfMassZ.
	/// </summary>
	private void PokeThruster(ThrusterComponentImplementor thruster, int centreOfMassZ, float centreOfMassX)
	{
		this.cubeGridLocation = thruster.GetComponent<CubeGridLocation>();
		this.gridVector = this.cubeGridLocation.gridLocation;
		Vector3 direction = thruster.direction;
		float num = Vector3.Dot(direction, Vector3.forward);
		float num2 = Vector3.Dot(direction, Vector3.right);
		float num3 = Vector3.Dot(direction, Vector3.up);
		if (num > 0.9f)
		{
			thruster.SetFacingDirection(CubeFace.Front);
		}
		else if (num < -0.9f)
		{
			thruster.SetFacingDirection(CubeFace.Back);
		}
		else if (num3 > 0.9f)
		{
			CubeFace cubeFace = CubeFace.Up;
			CubeFace cubeFace2;
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				cubeFace2 = CubeFace.Up;
			}
			else
			{
				cubeFace2 = CubeFace.Down;
			}
			// Up-facing thrusters with z at or past the midpoint pass Up three times; those below
			// it get Down as the third face.
			thruster.SetFacingDirection(cubeFace, cubeFace, cubeFace2);
		}
		else if (num3 < -0.9f)
		{
			CubeFace cubeFace3 = CubeFace.Down;
			CubeFace cubeFace4;
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				cubeFace4 = CubeFace.Down;
			}
			else
			{
				cubeFace4 = CubeFace.Up;
			}
			thruster.SetFacingDirection(cubeFace3, cubeFace3, cubeFace4);
		}
		else if (num2 > 0.9f)
		{
			CubeFace cubeFace5 = CubeFace.Right;
			CubeFace cubeFace6;
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				cubeFace6 = CubeFace.Right;
			}
			else
			{
				cubeFace6 = CubeFace.Left;
			}
			// For sideways thrusters the z test picks the first face instead, so a right-facing
			// thruster below the midpoint passes Left, Right, Right.
			thruster.SetFacingDirection(cubeFace6, cubeFace5, cubeFace5);
		}
		else if (num2 < -0.9f)
		{
			CubeFace cubeFace7 = CubeFace.Left;
			CubeFace cubeFace8;
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				cubeFace8 = CubeFace.Left;
			}
			else
			{
				cubeFace8 = CubeFace.Right;
			}
			thruster.SetFacingDirection(cubeFace8, cubeFace7, cubeFace7);
		}
	}

	/// <summary>
	/// Grows the x and z bounds to include one grid cell. The first call is detected by max still
	/// equalling -Int3.one and seeds both bounds from that cell; y is never touched. For z the
	/// roles are swapped: max.z keeps the smallest z and min.z the largest. The callers only sum
	/// and halve the z pair, so the midpoint is the same.
	/// </summary>
	private void CheckGridLocation(ref Int3 max, ref Int3 min, Byte3 gridLocation)
	{
		if (max == -Int3.one)
		{
			max.x = (min.x = (int)gridLocation.x);
			max.z = (min.z = (int)gridLocation.z);
			return;
		}
		max.z = Mathf.Min(max.z, (int)gridLocation.z);
		min.z = Mathf.Max(min.z, (int)gridLocation.z);
		max.x = Mathf.Max(max.x, (int)gridLocation.x);
		min.x = Mathf.Min(min.x, (int)gridLocation.x);
	}

	/// <summary>
	/// Collects the wheel component from each controller transform that has one, in controller
	/// order.
	/// </summary>
	private List<WheelComponentImplementor> GetWheels(FasterList<Transform> controllers)
	{
		WheelComponentImplementor wheelComponentImplementor = null;
		List<WheelComponentImplementor> list = new List<WheelComponentImplementor>();
		foreach (Transform transform in controllers)
		{
			wheelComponentImplementor = transform.GetComponent<WheelComponentImplementor>();
			if (wheelComponentImplementor != null)
			{
				list.Add(wheelComponentImplementor);
			}
		}
		return list;
	}

	private List<TankTrackComponentImplementor> GetTankTracks(FasterList<Transform> controllers)
	{
		TankTrackComponentImplementor tankTrackComponentImplementor = null;
		List<TankTrackComponentImplementor> list = new List<TankTrackComponentImplementor>();
		foreach (Transform transform in controllers)
		{
			tankTrackComponentImplementor = transform.GetComponent<TankTrackComponentImplementor>();
			if (tankTrackComponentImplementor != null)
			{
				list.Add(tankTrackComponentImplementor);
			}
		}
		return list;
	}

	private List<ThrusterComponentImplementor> GetThrusters(FasterList<Transform> controllers)
	{
		ThrusterComponentImplementor thrusterComponentImplementor = null;
		List<ThrusterComponentImplementor> list = new List<ThrusterComponentImplementor>();
		foreach (Transform transform in controllers)
		{
			thrusterComponentImplementor = transform.GetComponent<ThrusterComponentImplementor>();
			if (thrusterComponentImplementor != null)
			{
				list.Add(thrusterComponentImplementor);
			}
		}
		return list;
	}

	private List<CubeLeg> GetLegs(FasterList<Transform> controllers)
	{
		CubeLeg cubeLeg = null;
		List<CubeLeg> list = new List<CubeLeg>();
		foreach (Transform transform in controllers)
		{
			cubeLeg = transform.GetComponent<CubeLeg>();
			if (cubeLeg != null)
			{
				// Each leg's cached values are refreshed before the sort below reads its position.
				cubeLeg.UpdateCachedValues();
				list.Add(cubeLeg);
			}
		}
		// Legs come back in ascending z, and AssignLegIndices relies on this to find rows of equal
		// z.
		list.Sort(delegate(CubeLeg t, CubeLeg b)
		{
			float z = t.position.z;
			return z.CompareTo(b.position.z);
		});
		return list;
	}

	private List<CubeMechLeg> GetMechLegs(FasterList<Transform> controllers)
	{
		CubeMechLeg cubeMechLeg = null;
		List<CubeMechLeg> list = new List<CubeMechLeg>();
		foreach (Transform transform in controllers)
		{
			cubeMechLeg = transform.GetComponent<CubeMechLeg>();
			if (cubeMechLeg != null)
			{
				cubeMechLeg.UpdateCachedValues();
				list.Add(cubeMechLeg);
			}
		}
		// Sorted by z for AssignMechLegIndices, in the same way as GetLegs.
		list.Sort(delegate(CubeMechLeg a, CubeMechLeg b)
		{
			float z = a.position.z;
			return z.CompareTo(b.position.z);
		});
		return list;
	}

	private List<RotorBladeComponentImplementor> GetRotorBlades(FasterList<Transform> controllers)
	{
		RotorBladeComponentImplementor rotorBladeComponentImplementor = null;
		List<RotorBladeComponentImplementor> list = new List<RotorBladeComponentImplementor>();
		for (int i = 0; i < controllers.Count; i++)
		{
			Transform transform = controllers[i];
			rotorBladeComponentImplementor = transform.GetComponent<RotorBladeComponentImplementor>();
			if (rotorBladeComponentImplementor != null)
			{
				list.Add(rotorBladeComponentImplementor);
			}
		}
		return list;
	}

	private void InitialiseLegs(FasterList<Transform> controllers)
	{
		Int3 @int = -Int3.one;
		Int3 int2 = -Int3.one;
		List<CubeLeg> list = this.GetLegs(controllers);
		List<CubeMechLeg> list2 = this.GetMechLegs(controllers);
		foreach (CubeLeg cubeLeg in list)
		{
			this.cubeGridLocation = cubeLeg.GetComponent<CubeGridLocation>();
			// Only CubeLeg positions set the z bounds. Mech legs get indices but no direction.
			this.CheckGridLocation(ref @int, ref int2, this.cubeGridLocation.gridLocation);
		}
		this.AssignLegIndices(list);
		this.AssignMechLegIndices(list2);
		int num = (@int.z + int2.z) / 2;
		foreach (CubeLeg cubeLeg2 in list)
		{
			this.InitialiseLegDirection(cubeLeg2, num);
		}
	}

	/// <summary>
	/// Walks the z-sorted legs row by row, where a row is consecutive legs whose z is within 0.001
	/// of the row's first leg. It gives StackCount values cycling 0, 1 across the whole list, with
	/// no reset between rows. Each row is sorted by x and filled from lower x to higher x or the
	/// reverse. The direction flips after a row of two or more legs, or after two single-leg rows
	/// in succession. For example, rows of 1, 1 and 2 legs get 0, then 1 (and a flip), then the
	/// higher-x leg gets 0 and the lower-x leg gets 1.
	/// </summary>
	private void AssignLegIndices(List<CubeLeg> sortedXPos)
	{
		int i = 0;
		bool flag = true;
		bool flag2 = false;
		List<CubeLeg> list = new List<CubeLeg>();
		int j = 0;
		while (j < sortedXPos.Count)
		{
			Vector3 position = sortedXPos[j].position;
			list.Clear();
			int k = j;
			// The inner loop always takes leg j itself, whose z difference is zero, so every row
			// is non-empty and j always advances.
			while (k < sortedXPos.Count)
			{
				Vector3 position2 = sortedXPos[k].position;
				if (Mathf.Abs(position2.z - position.z) > -0.001f && Mathf.Abs(position2.z - position.z) < 0.001f)
				{
					list.Add(sortedXPos[k]);
					k++;
					continue;
				}
				break;
			}
			list.Sort(delegate(CubeLeg t, CubeLeg b)
			{
				float x = t.position.x;
				return x.CompareTo(b.position.x);
			});
			if (flag)
			{
				foreach (CubeLeg cubeLeg in list)
				{
					cubeLeg.legGraphics.StackCount = i;
					int num2 = i + 1;
					i = num2;
					if (num2 > 1)
					{
						i = 0;
					}
				}
			}
			else
			{
				for (int l = list.Count - 1; l >= 0; l--)
				{
					list[l].legGraphics.StackCount = i;
					int num2 = i + 1;
					i = num2;
					if (num2 > 1)
					{
						i = 0;
					}
				}
			}
			// flag2 records one pending single-leg row. A multi-leg row or a second single-leg row
			// clears it and flips the direction.
			if (flag2 || list.Count > 1)
			{
				flag = !flag;
				flag2 = false;
			}
			else
			{
				flag2 = true;
			}
			j += list.Count - 1;
			j++;
		}
	}

	/// <summary>
	/// Does the same row walk as AssignLegIndices but writes aacr. The cycle runs 0, 1, 2 when
	/// there are exactly three mech legs and 0, 1 otherwise, so three legs at different z get 0, 1
	/// and 2.
	/// </summary>
	private void AssignMechLegIndices(List<CubeMechLeg> sortedXPos)
	{
		int i = 0;
		bool flag = true;
		bool flag2 = false;
		int num2 = 0;
		if (sortedXPos.Count == 3)
		{
			num2 = 2;
		}
		else
		{
			num2 = 1;
		}
		List<CubeMechLeg> list = new List<CubeMechLeg>();
		int j = 0;
		while (j < sortedXPos.Count)
		{
			Vector3 position = sortedXPos[j].position;
			list.Clear();
			int k = j;
			while (k < sortedXPos.Count)
			{
				Vector3 position2 = sortedXPos[k].position;
				if (Mathf.Abs(position2.z - position.z) > -0.001f && Mathf.Abs(position2.z - position.z) < 0.001f)
				{
					list.Add(sortedXPos[k]);
					k++;
					continue;
				}
				break;
			}
			list.Sort(delegate(CubeMechLeg a, CubeMechLeg b)
			{
				float x = a.position.x;
				return x.CompareTo(b.position.x);
			});
			if (flag)
			{
				for (int l = 0; l < list.Count; l++)
				{
					list[l].legGraphics.aacr = i;
					int num3 = i + 1;
					i = num3;
					if (num3 > num2)
					{
						i = 0;
					}
				}
			}
			else
			{
				for (int m = list.Count - 1; m >= 0; m--)
				{
					list[m].legGraphics.aacr = i;
					int num3 = i + 1;
					i = num3;
					if (num3 > num2)
					{
						i = 0;
					}
				}
			}
			if (flag2 || list.Count > 1)
			{
				flag = !flag;
				flag2 = false;
			}
			else
			{
				flag2 = true;
			}
			j += list.Count - 1;
			j++;
		}
	}

	/// <summary>
	/// Checks up first, then forward, then right, each against 0.9. Up and down only set the face
	/// and leave isMirrored unchanged. The other four directions set isMirrored to whether the
	/// leg's grid z is below centreOfMassZ: with a midpoint of 4, a front-facing leg at z 3 is
	/// mirrored and one at z 4 is not.
	/// </summary>
	private void InitialiseLegDirection(CubeLeg leg, int centreOfMassZ)
	{
		this.cubeGridLocation = leg.GetComponent<CubeGridLocation>();
		this.gridVector = this.cubeGridLocation.gridLocation;
		float num = Vector3.Dot(leg.forward, Vector3.forward);
		float num2 = Vector3.Dot(leg.forward, Vector3.right);
		float num3 = Vector3.Dot(leg.forward, Vector3.up);
		if (num3 > 0.9f)
		{
			leg.legData.SetFace(CubeFace.Up);
		}
		else if (num3 < -0.9f)
		{
			leg.legData.SetFace(CubeFace.Down);
		}
		else if (num > 0.9f)
		{
			leg.legData.SetFace(CubeFace.Front);
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				leg.legData.isMirrored = false;
			}
			else
			{
				leg.legData.isMirrored = true;
			}
		}
		else if (num < -0.9f)
		{
			leg.legData.SetFace(CubeFace.Back);
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				leg.legData.isMirrored = false;
			}
			else
			{
				leg.legData.isMirrored = true;
			}
		}
		else if (num2 > 0.9f)
		{
			leg.legData.SetFace(CubeFace.Right);
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				leg.legData.isMirrored = false;
			}
			else
			{
				leg.legData.isMirrored = true;
			}
		}
		else if (num2 < -0.9f)
		{
			leg.legData.SetFace(CubeFace.Left);
			if ((float)this.gridVector.z >= (float)centreOfMassZ)
			{
				leg.legData.isMirrored = false;
			}
			else
			{
				leg.legData.isMirrored = true;
			}
		}
	}

	private void InitialiseRotors(FasterList<Transform> controllers)
	{
		Int3 @int = -Int3.one;
		Int3 int2 = -Int3.one;
		List<RotorBladeComponentImplementor> list = this.GetRotorBlades(controllers);
		for (int i = 0; i < list.Count; i++)
		{
			RotorBladeComponentImplementor rotorBladeComponentImplementor2 = list[i];
			this.cubeGridLocation = rotorBladeComponentImplementor2.GetComponent<CubeGridLocation>();
			this.CheckGridLocation(ref @int, ref int2, this.cubeGridLocation.gridLocation);
		}
		int num = (@int.z + int2.z) / 2;
		for (int j = 0; j < list.Count; j++)
		{
			RotorBladeComponentImplementor rotorBladeComponentImplementor3 = list[j];
			this.InitialiseRotorDirection(rotorBladeComponentImplementor3, num);
		}
	}

	/// <summary>
	/// Classifies the blade by its transform's up. Front and back set the face and return. Up sets
	/// IsFlipped when z is below the midpoint, and down sets it when z is at or past it; otherwise
	/// IsFlipped is left unchanged. Sideways blades are not flipped but swap face, so a
	/// right-pointing blade below the midpoint gets Left.
	/// </summary>
	private void InitialiseRotorDirection(RotorBladeComponentImplementor rotorBlade, int centreOfMassZ)
	{
		this.cubeGridLocation = rotorBlade.GetComponent<CubeGridLocation>();
		this.gridVector = this.cubeGridLocation.gridLocation;
		float num = Vector3.Dot(rotorBlade.transform.up, Vector3.forward);
		float num2 = Vector3.Dot(rotorBlade.transform.up, Vector3.right);
		float num3 = Vector3.Dot(rotorBlade.transform.up, Vector3.up);
		if (num > 0.9f)
		{
			rotorBlade.rotorData.Face = CubeFace.Front;
			return;
		}
		if (num < -0.9f)
		{
			rotorBlade.rotorData.Face = CubeFace.Back;
			return;
		}
		if (num3 > 0.9f)
		{
			rotorBlade.rotorData.Face = CubeFace.Up;
			if (this.gridVector.z < centreOfMassZ)
			{
				rotorBlade.rotorData.IsFlipped = true;
				return;
			}
		}
		else if (num3 < -0.9f)
		{
			rotorBlade.rotorData.Face = CubeFace.Down;
			if (this.gridVector.z >= centreOfMassZ)
			{
				rotorBlade.rotorData.IsFlipped = true;
				return;
			}
		}
		else if (num2 > 0.9f)
		{
			if (this.gridVector.z >= centreOfMassZ)
			{
				rotorBlade.rotorData.Face = CubeFace.Right;
				return;
			}
			rotorBlade.rotorData.Face = CubeFace.Left;
			return;
		}
		else if (num2 < -0.9f)
		{
			if (this.gridVector.z >= centreOfMassZ)
			{
				rotorBlade.rotorData.Face = CubeFace.Left;
				return;
			}
			rotorBlade.rotorData.Face = CubeFace.Right;
		}
	}

	/// <summary>
	/// Scratch field reassigned for every part in every pass; its value only holds for the part
	/// just fetched.
	/// </summary>
	private CubeGridLocation cubeGridLocation;

	/// <summary>
	/// Scratch field holding the grid cell of the part currently being processed.
	/// </summary>
	private Byte3 gridVector = Byte3.zero;
}
