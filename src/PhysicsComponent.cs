internal interface PhysicsComponent
{
    /// <summary>
    /// A single flag switches this physics component on or off.
    /// </summary>
    void SetActive(bool active);
}
