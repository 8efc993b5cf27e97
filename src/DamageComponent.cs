/// <summary>
/// A node component of a hover blade's tilt and lift: its radius and the radius where it stops
/// tilting, how many degrees it tilts with movement and banking, and the hover angles and ratio
/// that shape its lift. The hover engine adds them up per machine.
/// </summary>
internal interface DamageComponent
{
    float rotorRadius { get; }
    float zeroTiltRadius { get; }
    float tiltDegrees { get; }
    float movementTilt { get; }
    float bankTilt { get; }
    float fullHoverAngle { get; }
    float minHoverAngle { get; }
    float minHoverRatio { get; }
}
