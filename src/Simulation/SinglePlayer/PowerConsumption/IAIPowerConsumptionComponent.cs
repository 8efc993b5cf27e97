/*
 * Settable AI power state: maximum power, current power, and the current weapon's power
 * consumption.
 */
namespace Simulation.SinglePlayer.PowerConsumption
{
    public interface IAIPowerConsumptionComponent
    {
        float maxPower { get; set; }
        float power { get; set; }
        float currentWeaponPowerConsumption { get; set; }
    }
}
