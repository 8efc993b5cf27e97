/// <summary>
/// Paired minimum and maximum integer counts with getters and setters.
/// </summary>
internal interface IVehicleDamage
{
    int GetMinCount();
    void SetMinCount(int count);
    int GetMaxCount();
    void SetMaxCount(int count);
}
