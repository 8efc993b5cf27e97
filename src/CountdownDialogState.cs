/// <summary>
/// Where a countdown dialog's action stands: idle, about to run its method, or waiting for the
/// method's callback.
/// </summary>
internal enum CountdownDialogState
{
	Idle,
	ExecuteMethod,
	WaitingForCallback,
}
