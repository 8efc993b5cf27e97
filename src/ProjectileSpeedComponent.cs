/// <summary>
/// Single settable float speed.
/// </summary>
internal interface ProjectileSpeedComponent
{
    float speed { get; set; }
}
