// The start's part of the movement cubes other than wheels: what each cube's prefab carries, the
// implementors that its entity is built from, and the blank parts that its effects turn.
using UnityEngine;

internal static partial class Program
{
	// The leg cubes: insect legs, mech legs and sprinter legs.
	static readonly uint[] LegCubes = { GameServer.Catalog.InsectLeg, GameServer.Catalog.MechLeg, GameServer.Catalog.SprinterLeg };

	/// <summary>
	/// The hover blades' ground effect, which the hover effects engine builds for each machine on
	/// hovers: its left and right particles.
	/// </summary>
	static void RegisterMovementAssets()
	{
		EngineHost.RegisterAsset<GameObject>(StringLookup.Lookup(1458818245), effect =>
		{
			Add("Left", effect, typeof(ParticleSystem));
			Add("Right", effect, typeof(ParticleSystem));
		});
	}

	/// <summary>
	/// A hover blade: its CPU rating and item, speed settings, part state, the hover's own
	/// implementor with a thruster, pivot and blade of its own, and its descriptor holder. A rotor
	/// blade: the same first three, its removal, the blade's implementor and its descriptor holder.
	/// A propeller: its cube's input, the same four, the thruster's implementor pushing forward and
	/// the propeller's descriptor holder.
	/// </summary>
	static void AddMovementParts(uint cube, GameObject part)
	{
		if (cube == GameServer.Catalog.Hover)
		{
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor),
				typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.Movement.Hovers.HoverBladeImplementor), typeof(Simulation.Hardware.Movement.Hovers.HoverBladeEntityDescriptorHolder) })
				part.AddComponent(type);
			GameObject pivot = Add("Pivot", part);
			Fill(part.GetComponent<Simulation.Hardware.Movement.Hovers.HoverBladeImplementor>(), "thrust", Add("Thrust", pivot).transform, "pivot", pivot.transform, "blade", Add("Blade", pivot).transform);
		}
		// A thruster: its input, part state and removal, speed settings, its own implementor pushing
		// along the cube's forward with a force of its own, and its descriptor holder.
		if (cube == GameServer.Catalog.Thruster)
		{
			foreach (System.Type type in new[] { typeof(CubeInput), typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor),
				typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Simulation.Hardware.Movement.Thruster.ThrusterComponentImplementor),
				typeof(Simulation.Hardware.Movement.Thruster.ThrusterEntityDescriptorHolder) })
				part.AddComponent(type);
			Fill(part.GetComponent<Simulation.Hardware.Movement.Thruster.ThrusterComponentImplementor>(), "direction", Vector3.forward, "force", 500f, "minDamping", 1f, "maxDamping", 2f,
				"particles", new[] { Add("Jet", part, typeof(ParticleSystem)).GetComponent<ParticleSystem>() });
		}
		// A wing: the parts that its machine descriptor's nodes read, its own stun state, its point of
		// force along the machine's axes, flap and effects, and its thrust and turning speeds.
		if (cube == GameServer.Catalog.Wing)
		{
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor),
				typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.MachineStunMonoBehaviour), typeof(Simulation.Hardware.Movement.Aerofoil.AerofoilAFXImplementor),
				typeof(Simulation.Hardware.Movement.Aerofoil.AerofoilImplementor), typeof(Simulation.Hardware.Movement.Aerofoil.AerofoilEntityDescriptorHolder) })
				part.AddComponent(type);
			// Its point of force turned a quarter about the wing's forward: its right along the wing's
			// normal and its up across the wing, the lifting wing that the aerofoil controller counts.
			Transform force = Add("Force", part).transform;
			force.localRotation = Quaternion.Euler(0f, 0f, 90f);
			Fill(part.GetComponent<Simulation.Hardware.Movement.Aerofoil.AerofoilImplementor>(), "force", force, "flap", Add("Flap", part).transform, "onSFX", Add("On", part), "thrustSFX", Add("Thrust", part),
				"bank", 1f, "bankHeavy", 1f, "barrel", 1f, "barrelHeavy", 1f, "rudder", 1f, "rudderHeavy", 1f, "forwardThrust", 10f, "forwardThrustHeavy", 10f);
		}
		if (cube == GameServer.Catalog.Rotor)
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor), typeof(Simulation.Hardware.PartStateImplementor),
				typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Simulation.Hardware.Movement.Rotors.RotorBladeComponentImplementor), typeof(Simulation.Hardware.Movement.Rotors.RotorBladeEntityDescriptorHolder) })
				part.AddComponent(type);
		if (cube == GameServer.Catalog.Propeller)
		{
			foreach (System.Type type in new[] { typeof(CubeInput), typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor), typeof(Simulation.Hardware.PartStateImplementor),
				typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Simulation.Hardware.Movement.Thruster.ThrusterComponentImplementor), typeof(Simulation.Hardware.Movement.Thruster.PropellerEntityDescriptorHolder) })
				part.AddComponent(type);
			Fill(part.GetComponent<Simulation.Hardware.Movement.Thruster.ThrusterComponentImplementor>(), "direction", Vector3.forward, "force", 100f, "accelerationDelay", 0.5f, "minDamping", 0f, "maxDamping", 1f);
		}
		// A tank track: its CPU rating and item, speed settings, part state, side, look and the
		// track's own implementor with its regular and support parents and its scrolling track,
		// and its descriptor holder.
		if (cube == GameServer.Catalog.Track)
		{
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor),
				typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Simulation.Hardware.Movement.TankTracks.TankTrackComponentImplementor),
				typeof(Simulation.Hardware.Movement.TankTracks.TankTrackGraphicsComponentImplementor), typeof(Simulation.Hardware.Movement.TankTracks.TankTrackImplementor),
				typeof(Simulation.Hardware.Movement.TankTracks.TankTrackEntityDescriptorHolder) })
				part.AddComponent(type);
			MeshRenderer track = Add("Track", part, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			track.material = new Material(Shader.Find("Track"));
			Fill(part.GetComponent<Simulation.Hardware.Movement.TankTracks.TankTrackImplementor>(), "regular", Add("Regular", part), "support", Add("Support", part),
				"scroll", new Simulation.TrackScrollItem { aueg = track });
		}
		if (System.Array.IndexOf(LegCubes, cube) >= 0)
			AddLegParts(cube, part);
		// A ski: the wheel's parts (Program's cube prefabs) with the ski's own implementor, and its
		// art, a suspension that carries a hinge that carries the ski.
		if (cube == GameServer.Catalog.Ski)
		{
			Simulation.Hardware.Movement.Wheeled.Wheels.WheelSettingsImplementor settings = part.GetComponent<Simulation.Hardware.Movement.Wheeled.Wheels.WheelSettingsImplementor>();
			settings.suspensionTransform = Add("Suspension", part).transform;
			settings.hingeTransform = Add("Hinge", settings.suspensionTransform.gameObject).transform;
			part.AddComponent<Simulation.Hardware.Movement.Wheeled.Skis.SkiImplementor>().ski = Add("Ski", settings.hingeTransform.gameObject).transform;
		}
	}

	/// <summary>
	/// A leg: its CPU rating and item, speed settings, part state and removal, the leg itself with
	/// its foot's art (a blank IK) and its settings of height, reach, speed and forces (an insect
	/// leg's, or a mech leg's, whose foot, hips and retracted poses are parts of their own: a
	/// sprinter leg is a mech leg of twice the speed), and its descriptor holder.
	/// </summary>
	static void AddLegParts(uint cube, GameObject part)
	{
		bool insect = cube == GameServer.Catalog.InsectLeg;
		foreach (System.Type type in new[] { typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor), typeof(Simulation.Hardware.PartStateImplementor),
			typeof(Simulation.Hardware.RemoveEntityImplementor), insect ? typeof(Simulation.CubeLeg) : typeof(Simulation.CubeMechLeg),
			insect ? typeof(Simulation.Hardware.Movement.InsectLegs.InsectLegEntityDescriptorHolder) : typeof(Simulation.Hardware.Movement.MechLegs.MechLegEntityDescriptorHolder) })
			part.AddComponent(type);
		Behaviour ik = Add("IK", part, typeof(Animator)).GetComponent<Animator>();
		if (insect)
		{
			Simulation.LegMovementData movement = new Simulation.LegMovementData { idealHeight = 0.5f, idealCrouchingHeight = 0.4f, idealHeightRange = 0.1f, jumpHeight = 1f,
				maxUpwardsForce = 30f, upwardsDampingForce = 5f, maxDampingForce = 30f, maxLateralForce = 4f, lateralDampForce = 4f, maxTurningForce = 4f, maxStoppedForce = 4f, maxNewStoppedForce = 4f };
			Fill(part.GetComponent<Simulation.CubeLeg>(), "ik", ik, "lightLegMovement", movement, "heavyLegMovement", movement, "maxLegLength", 0.8f, "maxSpeed", 5f, "validLegRadius", 0.2f,
				"animationHeight", 0.1f, "animationTimeFastStep", 0.1f, "animationTimeSlowStep", 0.3f, "footHeightCurve", new AnimationCurve(), "footMovementCurve", new AnimationCurve(), "holdDuration", 0.1f, "tier", 7);
			return;
		}
		Simulation.LegMovementData mech = new Simulation.LegMovementData { idealHeight = 0.5f, idealHeightRange = 0.2f, jumpHeight = 1f,
			maxUpwardsForce = 300f, upwardsDampingForce = 20f, maxDampingForce = 300f, maxLateralForce = 8f, lateralDampForce = 4f, maxTurningForce = 4f };
		Fill(part.GetComponent<Simulation.CubeMechLeg>(), "ik", ik, "legMovement", mech, "actualFootTransform", Add("Foot", part).transform, "maxSpeed", cube == GameServer.Catalog.SprinterLeg ? 8f : 4f,
			"validLegRadius", 0.2f, "percentageOfStrideLength", 0.5f, "animationHeight", 0.1f, "animationTimeFastStep", 0.1f, "animationTimeSlowStep", 0.3f,
			"footHeightCurve", new AnimationCurve(), "footHeightCurve2", new AnimationCurve(), "footMovementCurve", new AnimationCurve(),
			"longJumpingRetractedPositionTransform", Add("LongJump", part).transform, "longJumpingFallingRetractedPositionTransform", Add("LongJumpFall", part).transform, "tier", 13);
	}
}
