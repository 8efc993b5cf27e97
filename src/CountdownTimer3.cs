/// <summary>
/// A countdown that its owner runs down, with the time left in seconds.
/// </summary>
internal interface CountdownTimer3
{
	float GetTimeLeft();

	void SetTimeLeft(float seconds);
}
