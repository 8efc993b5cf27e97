/*
 * Parses a Photon operation response into a typed result and passes it to the answer's succeed
 * callback; exceptions from parsing or cleanup go to FailWith instead.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

abstract class PhotonOperation<T0> : ServiceRequestBase7, IAnswerOnComplete<T0>
{
	protected virtual T0 ParseResponse(OperationResponse response)
	{
		return this.ReadResponse(response);
	}

	// Requests read their response under one of these names.
	protected virtual T0 ReadResponse(OperationResponse response)
	{
		// Without an override, every successful response ends in FailWith through OnSuccess.
		throw new NotSupportedException(this.GetType().Name + " reads no response");
	}

	public PhotonOperation(string name, string service, int code) : base(name, service, code)
	{
	}

	public IServiceAnswer<T0> GetAnswer()
	{
		// Yields null when annl holds no answer of this type.
		return this.annl as IServiceAnswer<T0>;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<T0> answer)
	{
		this.annl = answer;
		this.answer = answer;
		return this;
	}

	protected override void OnSuccess(OperationResponse response)
	{
		T0 result = default(T0);
		try
		{
			result = this.ParseResponse(response);
			this.OnCleanup();
		}
		catch (Exception exception)
		{
			this.FailWith(exception);
			return;
		}
		// Without an answer or succeed callback, the result is dropped.
		if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
		{
			this.GetAnswer().succeed(result);
		}
	}
}
