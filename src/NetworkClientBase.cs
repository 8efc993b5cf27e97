/// <summary>
/// Sends the state of the local robot's motion to the game server.
/// </summary>
internal interface NetworkClientBase
{
	void SendRobotState(PhysicsSnapshot2 snapshot);
}
