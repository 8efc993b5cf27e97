/// <summary>
/// Gives read-only friction stiffness for stopped and moving states.
/// </summary>
interface IFrictionStiffness
{
    float stoppedFrictionStiffness { get; }

    float movingFrictionStiffness { get; }
}
