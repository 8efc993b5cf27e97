/*
 * Entity node pairing a robot's payload with its details.
 */
using Svelto.ECS;

internal sealed class RobotDataNode : NodeWithID
{
    public FadePayload Robot;
    public RobotDetails Details;

    public RobotDataNode()
    {
    }
}
