/*
 * Node type grouping session data and state components with a fadeable view and float value
 * interfaces.
 */
using Svelto.ECS;

sealed class SessionNode2 : NodeWithID
{
    public SessionDataComponent sessionData;
    public SessionStateComponent sessionState;
    public FadeableView fadeableView;
    public IFloatValue input;
    public RobotDetails robotDetails;
    public IFloatAccessor transform;
    public IFloatControl physics;
}
