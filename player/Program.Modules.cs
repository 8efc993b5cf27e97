// The start's part of the shield and teleport modules: what each module cube's prefab carries, and
// the shield's own prefabs, blank but for the implementor of the shield's entity.
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The shields that a shield module puts up, the team's and the enemies', by the names that
	/// the shield placement asks for: a shield with its renderer and collider, and its removal.
	/// </summary>
	static void RegisterModuleAssets()
	{
		foreach (int name in new[] { 1458817525, 1458817500 })
			EngineHost.RegisterAsset<GameObject>(StringLookup.Lookup(name), shield =>
			{
				Simulation.ShieldEntity entity = shield.AddComponent<Simulation.ShieldEntity>();
				shield.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
				entity.shieldRenderer = entity.pickupRenderer = Add("Shield", shield, typeof(MeshRenderer), typeof(BoxCollider)).GetComponent<MeshRenderer>();
				entity.shieldRenderer.sharedMaterial = new Material((Shader)null);
				entity.fadeInTime = entity.pickupFadeTime = entity.pickupReturnTime = entity.fadeOutTime = 0.5f;
				entity.warningTime = 7f;
			});
	}

	/// <summary>
	/// A shield or teleport module: its implementor with its item, part state, removal and holder;
	/// the teleport's own implementor with its effects, blank prefabs.
	/// </summary>
	static void AddModuleParts(uint cube, GameObject part)
	{
		if (cube != GameServer.Catalog.Shield && cube != GameServer.Catalog.Teleport)
			return;
		foreach (System.Type type in new[] { typeof(Simulation.Hardware.BaseModuleImplementor), typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor),
			cube == GameServer.Catalog.Shield ? typeof(Simulation.Hardware.Modules.ShieldModuleEntityDescriptorHolder) : typeof(Simulation.Hardware.Modules.TeleportModuleEntityDescriptorHolder) })
			part.AddComponent(type);
		Simulation.Hardware.BaseModuleImplementor module = part.GetComponent<Simulation.Hardware.BaseModuleImplementor>();
		module.category = cube == GameServer.Catalog.Shield ? ItemCategory.ShieldModule : ItemCategory.TeleportModule;
		module.size = ItemSize.Medium;
	}
}
