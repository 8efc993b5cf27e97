/*
 * Builds and parses one request/response operation. CreateOperationRequest sends the injected
 * string under parameter key 62 with operation code 52, so Inject must run first. ParseResponse
 * turns the response's string array and two JSON texts into a SteamProfile. Success and failure
 * both set done and progress to 1, so callers polling isDone or GetProgress see completion either
 * way.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using RoboCraft.MiniJSON;

internal sealed class RoomDataOperation : ServiceRequestBase9<SteamProfile>, ProfileRequest
{
	protected override byte GetOperationCode()
	{
		return 52;
	}


	public void Inject(string parameter)
	{
		requestParameter = parameter;
	}


	public bool isDone
	{
		get
		{
			return done;
		}
	}


	private void SetDone(bool value)
	{
		done = value;
	}


	public float GetProgress()
	{
		return progress;
	}


	private void SetProgress(float value)
	{
		progress = value;
	}


	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.Parameters = new Dictionary<byte, object>();
		operationRequest.Parameters[62] = this.requestParameter;
		operationRequest.OperationCode = this.GetOperationCode();
		return operationRequest;
	}


	/// <summary>
	/// Each cast throws if its key is missing or holds another type; a JSON text that is not an
	/// object yields a null dictionary.
	/// </summary>
	protected override SteamProfile ParseResponse(OperationResponse response)
	{
		string[] mapRings = (string[])response.Parameters[63];
		string firstJson = (string)response.Parameters[121];
		string secondJson = (string)response.Parameters[128];
		this.SetDone(true);
		this.SetProgress(1f);
		return new SteamProfile(mapRings, Json.Deserialize(firstJson) as Dictionary<string, object>, Json.Deserialize(secondJson) as Dictionary<string, object>);
	}


	protected override void FailWith(Exception exception)
	{
		this.SetDone(true);
		this.SetProgress(1f);
		base.FailWith(exception);
	}


	public RoomDataOperation() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806215), 0)
	{
	}


	private bool done;

	private float progress;

	private string requestParameter;
}
