using Svelto.ECS;

/// <summary>
/// Node of a vehicle with front, back or rotor parts: whether it is steered by its own heading and
/// with which input, and whether a gunner seat is taken and how far it is swivelled.
/// </summary>
internal sealed class SteeringNode : NodeWithID
{
	public ISteeringComponent steering;

	public ISteeringInputComponent steeringInput;

	public IGunnerSeatComponent gunnerSeat;
}

internal interface ISteeringComponent
{
	bool IsSteering();

	float GetHeading();
}

internal interface ISteeringInputComponent
{
	float GetForwardInput();

	float GetStrafeInput();
}

internal interface IGunnerSeatComponent
{
	bool IsUsed();

	float GetSwivelAngle();
}

/// <summary>
/// The steering state that a vehicle's steering node reads: it starts unsteered, with no input
/// and an empty gunner seat, and nothing in the client changes it.
/// </summary>
internal sealed class SteeringComponentImplementor : ISteeringComponent, ISteeringInputComponent, IGunnerSeatComponent
{
	public bool IsSteering()
	{
		return false;
	}

	public float GetHeading()
	{
		return 0f;
	}

	public float GetForwardInput()
	{
		return 0f;
	}

	public float GetStrafeInput()
	{
		return 0f;
	}

	public bool IsUsed()
	{
		return false;
	}

	public float GetSwivelAngle()
	{
		return 0f;
	}
}
