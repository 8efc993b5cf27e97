/*
 * Holds auto-regen heal timing values; the properties can be reached only through
 * IAutoRegenHealDataComponent.
 */
using Simulation.SinglePlayer;

internal sealed class AutoRegenHealData : IAutoRegenHealDataComponent
{
	float IAutoRegenHealDataComponent.startAutoHealTime { get; set; }

	float IAutoRegenHealDataComponent.autoHealRate { get; set; }

	float IAutoRegenHealDataComponent.respawnTime { get; set; }
}
