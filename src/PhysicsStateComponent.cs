interface PhysicsStateComponent
{
    /// <summary>
    /// A thruster's faces: the one it pushes along, the up or down face it pitches by and the
    /// left or right face it strafes by. All three are read-only; there are no setters.
    /// </summary>
    CubeFace GetThrustFace();
    CubeFace GetPitchFace();
    CubeFace GetStrafeFace();
}
