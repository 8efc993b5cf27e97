/// <summary>
/// The machine's power for its weapons: the charge, its ratio to the full charge, and whether it
/// refills. Firing that costs more than the charge tells the source.
/// </summary>
interface IHeatSource
{
    float GetCharge();
    void SetCharge(float value);
    float GetChargeRatio();
    void SetChargeRatio(float value);
    bool IsRecharging();
    void SetRecharging(bool value);
    void NotifyNotEnoughCharge();
}
