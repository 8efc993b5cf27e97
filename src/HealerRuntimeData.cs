/// <summary>
/// Per-healer record of the health healed and of whether a CPU was respawned or an assist bonus
/// given, all cleared back to zero or false by ResetData.
/// </summary>
sealed class HealerRuntimeData : Simulation.IHealerData
{
    public void ResetData()
    {
        healedHealth           = 0;
        respawnedAtLeastOneCpu = false;
        assistBonusGiven       = false;
    }

    public bool assistBonusGiven       { get; set; }
    public int  healedHealth           { get; set; }
    public bool respawnedAtLeastOneCpu { get; set; }
}
