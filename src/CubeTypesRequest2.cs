/// <summary>
/// Fetches cube type definitions as a read-only dictionary keyed by CubeTypeID and caches the
/// parsed table in the shared GlobalState.CubeHandlers. Execute answers straight from that cache
/// when it is set. Otherwise the base request sends operation code 2 with an empty parameter table,
/// and ParseResponse fills the cache from response parameter 1. Either path marks the task done at
/// progress 1 and fires the callbacks added through WhenCompleted. ResetCache clears the shared
/// cache, so the next Execute goes to the network.
/// </summary>
internal sealed class CubeTypesRequest2 : ServiceRequestBase9<global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, ItemDefinition2>>, CubeTypesRequest, global::Svelto.ServiceLayer.IServiceRequest, global::Svelto.ServiceLayer.IAnswerOnComplete<global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, ItemDefinition2>>, global::Svelto.Tasks.ITask, global::Svelto.Tasks.IAbstractTask
{
  private bool _isDone;
  private float _progress;
  /// <summary>
  /// WhenCompleted only adds callbacks, and each completion invokes all callbacks added so far.
  /// </summary>
  private event global::System.Action<bool> _executionComplete;

  public CubeTypesRequest2() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806852), 3)
  {}

  public bool isDone{ get{ return _isDone; } }
  private void SetIsDone(bool value)
  {
    _isDone = value;
  }

  public float GetProgress()
  {
    return _progress;
  }
  private void SetProgress(float value)
  {
    _progress = value;
  }

  public global::Svelto.Tasks.IAbstractTask WhenCompleted(global::System.Action<bool> completionCallback)
  {
    _executionComplete += completionCallback;
    return this;
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  protected override byte GetOperationCode()
  {
    return 2;
  }

  protected override global::ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
  {
    return new global::ExitGames.Client.Photon.OperationRequest { OperationCode = this.GetOperationCode(), Parameters = new global::System.Collections.Generic.Dictionary<byte, object>() };
  }

  public override void Execute()
  {
    if (GlobalState.CubeHandlers != null)
    {
      SetIsDone(true);
      SetProgress(1f);
      // On the cached path the base response handling is skipped, so the success answer is called
      // here; the answer and its succeed delegate may both be unset.
      if (GetAnswer() != null && GetAnswer().succeed != null)
      {
        GetAnswer().succeed(new global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, ItemDefinition2>(GlobalState.CubeHandlers));
      }
      if (_executionComplete != null)
      {
        _executionComplete(true);
      }
    }
    else
    {
      base.Execute();
    }
  }

  public void ResetCache()
  {
    GlobalState.CubeHandlers = null;
  }

  protected override global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, ItemDefinition2> ParseResponse(global::ExitGames.Client.Photon.OperationResponse response)
  {
    // Parameter key 1 must hold a string-keyed dictionary of hashtables; any other type makes this
    // cast throw.
    global::System.Collections.Generic.Dictionary<string, global::ExitGames.Client.Photon.Hashtable> items = (global::System.Collections.Generic.Dictionary<string, global::ExitGames.Client.Photon.Hashtable>)response.Parameters[(byte)1];
    GlobalState.CubeHandlers = CubeTypeParser.ParseCubeTypes(items);

    SetIsDone(true);
    SetProgress(1f);
    if (_executionComplete != null)
    {
      _executionComplete(true);
    }

    // Each call wraps the shared cached dictionary in a new read-only view.
    return new global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, ItemDefinition2>(GlobalState.CubeHandlers);
  }
}
