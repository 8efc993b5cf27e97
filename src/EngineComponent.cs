/// <summary>
/// Stores a settable maximum carry mass as a float.
/// </summary>
interface EngineComponent
{
    float maxCarryMass { get; set; }
}
