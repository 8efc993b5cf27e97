/// <summary>
/// Health, maximum health, a settable alive flag and a Byte3 grid cell.
/// </summary>
internal interface SlotBadge
{
    int GetHealth();
    int GetMaxHealth();
    bool IsAlive();
    void SetAlive(bool alive);
    Byte3 GetGridCell();
}
