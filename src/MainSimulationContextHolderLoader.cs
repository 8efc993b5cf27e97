/*
 * When the object wakes, builds any dynamic UI prefabs from a sibling
 * MainSimulationDynamicUICreator. It then attaches the simulation context component that matches
 * the current game mode. An unrecognised mode throws, and the loader disables itself once a
 * context is added.
 */
using System;
using BehaviorDesigner.Runtime;

public class MainSimulationContextHolderLoader : UnityContext
{
	/// <summary>
	/// Calls OnAwake directly, so the mode selection runs during Unity's Awake.
	/// </summary>
	private void Awake()
	{
		OnAwake();
	}

	protected override void OnAwake()
	{
		MainSimulationDynamicUICreator mainSimulationDynamicUICreator = GetComponent<MainSimulationDynamicUICreator>();
		if (mainSimulationDynamicUICreator != null)
		{
			mainSimulationDynamicUICreator.BuildAllDynamicPrefabs();
		}
		if (WorldSwitchController.GetGameMode() == GameModeType.TestMode)
		{
			gameObject.AddComponent<SimulationContextTestMode>();
		}
		else if (WorldSwitchController.GetGameMode() == GameModeType.PraticeMode)
		{
			// Practice mode adds a BehaviorManager before its AI context and switches it to manual
			// updates, so behaviour trees tick only when something explicitly tells the manager
			// to.
			gameObject.AddComponent<BehaviorManager>();
			BehaviorManager.instance.UpdateInterval = UpdateIntervalType.Manual;
			gameObject.AddComponent<SimulationContextTeamDeathMatchAI>();
		}
		else if (WorldSwitchController.GetGameMode() == GameModeType.TeamDeathmatch)
		{
			gameObject.AddComponent<SimulationContextTeamDeathMatch>();
		}
		else if (WorldSwitchController.GetGameMode() == GameModeType.Normal)
		{
			gameObject.AddComponent<SimulationContextNormalMode>();
		}
		else if (WorldSwitchController.GetGameMode() == GameModeType.Pit)
		{
			gameObject.AddComponent<SimulationContextPit>();
		}
		else if (WorldSwitchController.GetGameMode() == GameModeType.SuddenDeath)
		{
			gameObject.AddComponent<SimulationContextSuddenDeath>();
		}
		else
		{
			throw new Exception(StringLookup.Lookup(1458702013));
		}
		// Only this loader is disabled; the context component it just added stays enabled.
		enabled = false;
	}
}
