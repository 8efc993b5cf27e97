/*
 * Groups a player's target game object and robot mastery components into one node with an ID.
 */
using Svelto.ECS;

public class PlayerTargetNode : NodeWithID
{
	public IPlayerTargetGameObjectComponent playerTargetGameObjectComponent;
	public IPlayerRobotMasteryComponent     playerRobotMasteryComponent;
}
