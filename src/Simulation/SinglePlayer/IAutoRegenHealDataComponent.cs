namespace Simulation.SinglePlayer
{
    public interface IAutoRegenHealDataComponent
    {
        /// <summary>
        /// All three values are settable floats; this interface enforces no range on them.
        /// </summary>
        float startAutoHealTime { get; set; }

        float autoHealRate { get; set; }

        float respawnTime { get; set; }
    }
}
