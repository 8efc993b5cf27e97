/*
 * Loads a TimingData record once and shares it through GlobalState.ChatService. Execute sends
 * operation 34 only while that field is null. Otherwise it hands the stored value to the answer's
 * succeed callback and finishes at once. ParseResponse builds the record from a named hashtable
 * and stores it globally. It then calls Finish, which marks the task done, sets progress to 1 and
 * raises the completed event with true.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class FetchStatsTask : ServiceRequestBase9<TimingData>, BalanceRequest, ITask, IServiceRequest, IAnswerOnComplete<TimingData>, IAbstractTask
{
	private bool done;

	private float progress;

	/// <summary>
	/// Listeners are added through OnComplete and raised only by Finish, always with the value
	/// true.
	/// </summary>
	private event Action<bool> completed;

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	public FetchStatsTask()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807592), 3)
	{
	}

	private void SetIsDone(bool value)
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

	public IAbstractTask OnComplete(Action<bool> action)
	{
		// Adding the same action twice makes it run twice on completion.
		completed += action;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 34;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		if (GlobalState.ChatService == null)
		{
			base.Execute();
		}
		else
		{
			// Either the answer or its succeed callback may be absent. The stored record is then
			// not delivered, but Finish still runs.
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(GlobalState.ChatService);
			}
			Finish();
		}
	}

	protected override TimingData ParseResponse(OperationResponse response)
	{
		// Key 36 maps names to hashtables, and only the entry under one name is read. A missing
		// name throws KeyNotFoundException.
		Dictionary<string, Hashtable> dictionary = (Dictionary<string, Hashtable>)((Dictionary<byte, object>)response.Parameters)[(byte)36];
		Hashtable hashtable = dictionary[StringLookup.Lookup(1458807563)];
		float firstFloat = Convert.ToSingle(hashtable[StringLookup.Lookup(1458807664)]);
		uint firstUInt = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458807644)]);
		int intValue = Convert.ToInt32(hashtable[StringLookup.Lookup(1458807618)]);
		float secondFloat = Convert.ToSingle(hashtable[StringLookup.Lookup(1458807464)]);
		float thirdFloat = Convert.ToSingle(hashtable[StringLookup.Lookup(1458807445)]);
		uint secondUInt = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458807541)]);
		// A string value here is parsed with the current culture.
		DateTime dateTime = Convert.ToDateTime(hashtable[StringLookup.Lookup(1458807518)]);
		GlobalState.ChatService = new TimingData(firstFloat, firstUInt, intValue, secondFloat, thirdFloat, secondUInt, dateTime);
		// Finish runs before this method returns the record, so completed listeners fire before
		// the caller receives the parsed value.
		Finish();
		return GlobalState.ChatService;
	}

	private void Finish()
	{
		SetIsDone(true);
		SetProgress(1f);
		if (completed != null)
		{
			completed(true);
		}
	}
}
