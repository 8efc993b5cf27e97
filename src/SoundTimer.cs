/// <summary>
/// Reads and writes one float force.
/// </summary>
interface SoundTimer
{
    float GetForce();
    void SetForce( float force );
}
