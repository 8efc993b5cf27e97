interface PhysicsStateComponent
{
    /// <summary>
    /// All three faces are read-only; there are no setters.
    /// </summary>
    CubeFace GetFrontFace();
    CubeFace GetBackFace();
    CubeFace GetSideFace();
}
