/*
 * Sends operation 130 with an empty parameter set and caches the parsed result in
 * GlobalState.Telemetry. On the first run, the base class performs the request and ParseResponse
 * fills that cache. Once the cache is set, Execute skips the server: it answers the success
 * callback with a new ValidationResult built from the cached value, then finishes.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class SessionRequest3 : CompletableOperation<ValidationResult>, WorldRequest, IServiceRequest, IAnswerOnComplete<ValidationResult>, ITask, IAbstractTask
{
	public SessionRequest3() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458811896), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 130;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public void Cleanup()
	{
	}

	public override void Execute()
	{
		if (GlobalState.Telemetry == null)
		{
			base.Execute();
			return;
		}
		// With a null answer or a null success callback nothing is delivered, yet Finish still
		// runs.
		this.RespondWithCachedResult(this.GetAnswer());
		this.Finish();
	}

	private void RespondWithCachedResult(IServiceAnswer<ValidationResult> serviceAnswer)
	{
		if (serviceAnswer == null)
		{
			return;
		}
		if (serviceAnswer.succeed != null)
		{
			ValidationResult obj = this.CreateResult();
			serviceAnswer.succeed(obj);
		}
	}

	private ValidationResult CreateResult()
	{
		return new ValidationResult(GlobalState.Telemetry);
	}

	protected override ValidationResult ParseResponse(OperationResponse operationResponse)
	{
		byte[] data = (byte[])operationResponse.Parameters[49];
		byte[] serverToken = (byte[])operationResponse.Parameters[33];
		string sessionToken = (string)operationResponse.Parameters[42];
		// Storing the result before returning makes every later Execute take the cached path.
		GlobalState.Telemetry = new ValidationResult(new MachineModel(data), serverToken, sessionToken);
		return this.CreateResult();
	}
}
