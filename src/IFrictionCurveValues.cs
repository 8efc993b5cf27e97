/// <summary>
/// Reads and writes five floats: maximum and minimum speed, acceleration, brake force and
/// stiffness, each through its own getter and setter.
/// </summary>
interface IFrictionCurveValues
{
    float GetMaxSpeed();
    void SetMaxSpeed( float maxSpeed );
    float GetMinSpeed();
    void SetMinSpeed( float minSpeed );
    float GetAcceleration();
    void SetAcceleration( float acceleration );
    float GetBrakeForce();
    void SetBrakeForce( float brakeForce );
    float GetStiffness();
    void SetStiffness( float stiffness );
}
