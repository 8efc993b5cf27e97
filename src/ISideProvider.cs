/// <summary>
/// A read-only WheelSide on z and a LateralSide on x, as two separate types.
/// </summary>
interface ISideProvider
{
    WheelSide zSide { get; }
    LateralSide xSide { get; }
}
