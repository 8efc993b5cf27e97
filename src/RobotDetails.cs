using Simulation;

/// <summary>
/// Gives a shield entity and audio root, and reads and writes an active flag.
/// </summary>
interface RobotDetails
{
    ShieldEntity GetShield();
    bool GetIsActive();
    void SetIsActive( bool isActive );
    UnityEngine.Transform GetAudioRoot();
}
