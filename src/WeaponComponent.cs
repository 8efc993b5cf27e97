/// <summary>
/// Exposes a read-only array of sound event names.
/// </summary>
internal interface WeaponComponent
{
    string[] soundEvent { get; }
}
