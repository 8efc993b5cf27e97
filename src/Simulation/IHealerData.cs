/*
 * Per-healer tally of healed health and two flags, with ResetData to reset them.
 */
namespace Simulation
{
    public interface IHealerData
    {
        void ResetData();

        bool assistBonusGiven { get; set; }

        int healedHealth { get; set; }

        bool respawnedAtLeastOneCpu { get; set; }
    }
}
