/*
 * Maps physics layer indexes to target types through a table built once in the static constructor,
 * and classifies which target types are hit directly.
 */
using Simulation;
using Simulation.Hardware.Weapons;
using System.Collections.Generic;

internal static class TargetTypeResolver
{
	static TargetTypeResolver()
	{
		// Add throws on a duplicate key, so the listed layer constants must all differ or the type
		// fails to initialize.
		Dictionary<int, TargetType> dictionary = new Dictionary<int, TargetType>();
		dictionary.Add(PhysicsLayers.LayerIndex06, TargetType.Player);
		dictionary.Add(PhysicsLayers.LayerIndex04, TargetType.Player);
		dictionary.Add(PhysicsLayers.LayerIndex02, TargetType.Player);
		dictionary.Add(PhysicsLayers.LayerIndex21, TargetType.FusionShield);
		dictionary.Add(PhysicsLayers.LayerIndex20, TargetType.TeamBase);
		dictionary.Add(PhysicsLayers.LayerIndex22, TargetType.EqualizerCrystal);
		dictionary.Add(PhysicsLayers.LayerIndex15, TargetType.Environment);
		dictionary.Add(PhysicsLayers.LayerIndex13, TargetType.Environment);
		dictionary.Add(PhysicsLayers.LayerIndex16, TargetType.Environment);
		TargetTypeResolver.layerTargetTypes = dictionary;
	}

	public static bool IsDirectTarget(TargetType targetType)
	{
		// FusionShield and Environment are not direct targets.
		return targetType == TargetType.Player || targetType == TargetType.TeamBase || targetType == TargetType.EqualizerCrystal;
	}

	public static TargetType GetTargetType(int layer)
	{
		if (TargetTypeResolver.layerTargetTypes.ContainsKey(layer))
		{
			return TargetTypeResolver.layerTargetTypes[layer];
		}
		// Any layer missing from the table counts as Environment.
		return TargetType.Environment;
	}

	private static readonly Dictionary<int, TargetType> layerTargetTypes;
}
