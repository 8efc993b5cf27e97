// The start's part of the movement cubes other than wheels: what each cube's prefab carries, the
// implementors that its entity is built from, and the blank parts that its effects turn.
using UnityEngine;

internal static partial class Program
{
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
	/// implementor with a thruster, pivot and blade of its own, and its descriptor holder.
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
}
