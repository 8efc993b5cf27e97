/*
 * Sends an int through cached operation 141 as parameter 164 and returns the bool the server
 * places under key 163. Inject must supply the value before the request is built. ParseResponse
 * marks the task done whether or not the reply can be read. The explicit interface method clears
 * the cached response.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class SetFlagRequest : CachedOperation<bool>, IRequestFinisher, IServiceRequest<int>, IAnswerOnComplete<bool>, ITask, IServiceRequest, IAbstractTask
{
	private bool done;

	private int flagValue;

	public SetFlagRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807026), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 141;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetIsDone(bool value)
	{
		done = value;
	}

	/// <summary>
	/// Stays 0 if Inject is never called.
	/// </summary>
	public void Inject(int value)
	{
		flagValue = value;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters.Add(164, flagValue);
		request.Parameters = parameters;
		return request;
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		// A missing key or a value that is not a bool is logged and reported as false instead of
		// being thrown.
		bool flag = false;
		try
		{
			flag = (bool)response[(byte)163];
		}
		catch (Exception ex)
		{
			Utility.Console.Log(StringLookup.Lookup(1458809450) + ex.Message);
			SetIsDone(true);
			return false;
		}
		SetIsDone(true);
		return flag;
	}

	void IRequestFinisher.__n8030955b610e81817b017aa5()
	{
		ClearCachedResponse();
	}
}
