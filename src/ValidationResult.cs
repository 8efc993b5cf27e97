/// <summary>
/// What the server answers for the test opponent of the test mode: its machine, the payload that
/// goes with it and its name. A copy of the cached answer keeps the cache from the caller's edits.
/// </summary>
internal sealed class ValidationResult
{
	public readonly MachineModel machineModel;
	public readonly byte[] serverToken;
	public readonly string sessionToken;

	public ValidationResult(MachineModel machineModel, byte[] serverToken, string sessionToken)
	{
		this.machineModel = machineModel;
		this.serverToken = serverToken;
		this.sessionToken = sessionToken;
	}

	public ValidationResult(ValidationResult other)
		: this(new MachineModel(other.machineModel), (byte[])other.serverToken.Clone(), other.sessionToken)
	{
	}
}
