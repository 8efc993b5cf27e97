/// <summary>
/// Component of a weapon that holds how long its radar effect lasts.
/// </summary>
internal interface WeaponInfo
{
    float radarDuration { get; set; }
}
