/// <summary>
/// Read-only anti-roll force and a settable flag that marks it as applied.
/// </summary>
internal interface IAntiRoll
{
    float antirollForce { get; }
    bool antiRollForceApplied { get; set; }
}
