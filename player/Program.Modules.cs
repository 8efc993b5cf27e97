// The start's part of the shield, teleport and EMP modules: what each module cube's prefab carries,
// the shield's own prefabs, blank but for the implementor of the shield's entity, the EMP's locator
// with its effects, and the battle camera's parts that the teleport turns.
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
		// The EMP's locator, which carries its effects, blank prefabs: its beam, the stunned and
		// recovering machines', its crack in the ground (a decal) and its floor's glow.
		EngineHost.RegisterAsset<GameObject>("EmpLocator", locator =>
		{
			Simulation.EmpTargetingLocatorMonoBehaviour emp = locator.AddComponent<Simulation.EmpTargetingLocatorMonoBehaviour>();
			foreach (string team in new[] { "Ally", "Enemy" })
			{
				Fill(emp, "beam" + team, Add("EmpBeam" + team, locator, typeof(EmpMainBeamBehaviour)), "crack" + team, Add("EmpCrack" + team, locator, typeof(Simulation.CrackDecalProjectorAutoRecycleBehaviour)));
				foreach (string effect in new[] { "stun", "recover", "glow" })
					Fill(emp, effect + team, Add("Emp" + effect + team, locator));
			}
			foreach (Transform effect in locator.transform)
				effect.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// A shield or teleport module: its implementor with its item, part state, removal and holder;
	/// the teleport's own implementor with its effects, blank prefabs. An EMP module: the same with
	/// its own holder and the implementor of its locators' stats.
	/// </summary>
	static void AddModuleParts(uint cube, GameObject part)
	{
		if (cube == GameServer.Catalog.Emp)
		{
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.BaseModuleImplementor), typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor),
				typeof(Simulation.Hardware.Modules.EmpModuleImplementor), typeof(Simulation.Hardware.Modules.EmpModuleEntityDescriptorHolder) })
				part.AddComponent(type);
			part.GetComponent<Simulation.Hardware.BaseModuleImplementor>().category = ItemCategory.EmpModule;
			part.GetComponent<Simulation.Hardware.BaseModuleImplementor>().size = ItemSize.Medium;
			return;
		}
		if (cube != GameServer.Catalog.Shield && cube != GameServer.Catalog.Teleport)
			return;
		foreach (System.Type type in new[] { typeof(Simulation.Hardware.BaseModuleImplementor), typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor),
			cube == GameServer.Catalog.Shield ? typeof(Simulation.Hardware.Modules.ShieldModuleEntityDescriptorHolder) : typeof(Simulation.Hardware.Modules.TeleportModuleEntityDescriptorHolder) })
			part.AddComponent(type);
		Simulation.Hardware.BaseModuleImplementor module = part.GetComponent<Simulation.Hardware.BaseModuleImplementor>();
		module.category = cube == GameServer.Catalog.Shield ? ItemCategory.ShieldModule : ItemCategory.TeleportModule;
		module.size = ItemSize.Medium;
		if (cube != GameServer.Catalog.Teleport)
			return;
		Simulation.Hardware.Modules.TeleportModuleImplementor teleport = part.AddComponent<Simulation.Hardware.Modules.TeleportModuleImplementor>();
		foreach (string effect in new[] { "startAlly", "trailAlly", "glowAlly", "endAlly", "startEnemy", "trailEnemy", "glowEnemy", "endEnemy" })
			Fill(teleport, effect, Resources.Load<GameObject>("Teleport" + effect));
	}

	/// <summary>
	/// The battle camera's holder, the teleport's camera effects (a blink that a renderer draws, a
	/// vignette) and the stun effect's settings (its sound, shown while the robot is stunned): the
	/// camera's entity.
	/// </summary>
	static void AddCameraParts(GameObject camera)
	{
		camera.AddComponent<CameraController2>();
		CameraEffectsData effects = camera.AddComponent<CameraEffectsData>();
		effects.effectObject = Add("Blink", camera, typeof(MeshRenderer));
		effects.blinkCameraEffectRenderer = effects.effectObject.GetComponent<MeshRenderer>();
		effects.blinkCameraEffectRenderer.sharedMaterial = new Material((Shader)null);
		effects.vignette = camera.AddComponent<CameraEffectsData.Vignette>();
		effects.stunSoundObject = Add("StunSound", camera);
		effects.stunSoundObject.SetActive(false);
	}
}
