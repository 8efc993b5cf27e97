/// <summary>
/// IFrictionStiffness that can also be switched active or inactive.
/// </summary>
internal interface PhysicsComponent : IFrictionStiffness
{
    void SetActive(bool active);
}
