/*
 * A service request that loads a table of PageInfo entries keyed by uint and caches it in
 * GlobalState.NodeLookup. Execute answers from that cache when it is set and sends the request
 * only when it is not; ParseResponse fills the cache from the reply. Both paths mark the task
 * done, set progress to 1 and call the OnComplete listeners with true. ResetCache clears the cache
 * so the next Execute goes to the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.Tasks;
using ExitGames.Client.Photon;

internal sealed class FetchPlayerListTask : ServiceRequestBase9<ReadOnlyDictionary<uint, PageInfo>>, LoadPagesRequest, ITask
{
	public FetchPlayerListTask() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808462), 3) { }

	public bool isDone { get { return this.m_IsDone; } private set { this.m_IsDone = value; } }

	public float GetProgress() { return this.m_Progress; }

	void SetProgress(float value) { this.m_Progress = value; }

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool m_IsDone;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] float m_Progress;

	event Action<bool> m_Listener;

	/// <summary>
	/// Listeners accumulate across calls, and returning this allows calls to be chained.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> _listener)
	{
		this.m_Listener += _listener;
		return this;
	}

	protected override byte GetOperationCode() { return 6; }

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
        if(GlobalState.NodeLookup != null)
        {
            // The cached table goes to the success callback only when one exists; completion is
            // signalled either way.
            if(GetAnswer() != null && GetAnswer().succeed != null)
            {
                this.GetAnswer().succeed.Invoke(new ReadOnlyDictionary<uint, PageInfo>(GlobalState.NodeLookup));
            }
            this.isDone = true;
            this.SetProgress(1f);
            if(this.m_Listener != null)
            {
                this.m_Listener.Invoke(true);
            }
        }
        else
        {
            base.Execute();
        }
    }

	public void ResetCache() { GlobalState.NodeLookup = null; }

	protected override ReadOnlyDictionary<uint, PageInfo> ParseResponse(OperationResponse _response)
	{
		Dictionary<uint, PageInfo> _gameStates = new Dictionary<uint, PageInfo>();
		// Response parameter 1 must be a Dictionary<string, Hashtable>; any other type makes this
		// cast throw.
		foreach (KeyValuePair<string, Hashtable> _pair in ((Dictionary<string, Hashtable>)_response.Parameters[(byte)1]))
		{
			// Keys are hexadecimal text, so "1A" becomes 26. A key that is not valid hex throws
			// FormatException, and Add throws when two keys parse to the same number, as "0A" and
			// "a" both do (10).
			var _spotCode = Convert.ToUInt32(_pair.Key, 16);
			var _value = _pair.Value;
			PageInfo _state = ConvertHashTable2GameState(_spotCode, _value);
			_gameStates.Add(_spotCode, _state);
		}
		// The new table replaces any earlier cache before the listeners run, so they see the fresh
		// data.
		GlobalState.NodeLookup = _gameStates;
		this.isDone = true;
        this.SetProgress(1f);
        if (this.m_Listener != null)
        {
            this.m_Listener.Invoke(true);
        }
        return new ReadOnlyDictionary<uint, PageInfo>(GlobalState.NodeLookup);
	}

	/// <summary>
	/// All three fields are optional in the table. A missing key leaves an empty string, or 0 for
	/// the player count.
	/// </summary>
	private PageInfo ConvertHashTable2GameState(uint _spotCode, Hashtable _table)
	{
		string _gameModeCode = string.Empty;
		if (_table.ContainsKey(StringLookup.Lookup(1458747110)))
		{
			_gameModeCode = Convert.ToString(_table[StringLookup.Lookup(1458747110)]);
		}
		string _mapCode = string.Empty;
		if (_table.ContainsKey(StringLookup.Lookup(1458808547)))
		{
			_mapCode = Convert.ToString(_table[StringLookup.Lookup(1458808547)]);
		}
		uint _playerCount = 0;
		if (_table.ContainsKey(StringLookup.Lookup(1458808530)))
		{
			_playerCount = Convert.ToUInt32(_table[StringLookup.Lookup(1458808530)]);
		}
		return new PageInfo(_gameModeCode, _mapCode, _playerCount);
	}
}
