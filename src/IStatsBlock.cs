/// <summary>
/// An int level and three float stats, strength, agility and endurance, each with a getter and
/// setter.
/// </summary>
interface IStatsBlock
{
    int GetLevel();
    void SetLevel(int value);
    float GetStrength();
    void SetStrength(float value);
    float GetAgility();
    void SetAgility(float value);
    float GetEndurance();
    void SetEndurance(float value);
}
