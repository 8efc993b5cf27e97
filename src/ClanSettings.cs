/// <summary>
/// Paired float getters and setters for sixteen tuning values, from stiffness, damping and mass
/// through to speed, range and weight. Each value has exactly one getter and one setter. The
/// contract states no ranges, units or validation, so any float can be passed to a setter.
/// </summary>
internal interface ClanSettings
{
    float GetStiffness();
    void SetStiffness(float value);
    float GetDamping();
    void SetDamping(float value);
    float GetMass();
    void SetMass(float value);
    float GetFriction();
    void SetFriction(float value);
    float GetElasticity();
    void SetElasticity(float value);
    float GetGravity();
    void SetGravity(float value);
    float GetDrag();
    void SetDrag(float value);
    float GetLift();
    void SetLift(float value);
    float GetSpin();
    void SetSpin(float value);
    float GetTorque();
    void SetTorque(float value);
    float GetInertia();
    void SetInertia(float value);
    float GetGrip();
    void SetGrip(float value);
    float GetBounce();
    void SetBounce(float value);
    float GetSpeed();
    void SetSpeed(float value);
    float GetRange();
    void SetRange(float value);
    float GetWeight();
    void SetWeight(float value);
}
