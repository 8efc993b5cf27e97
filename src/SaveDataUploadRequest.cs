/// <summary>
/// Uploads one entity's data chunk to the server and, once the answer arrives, stores the same
/// bytes as that entity's sps in GlobalState. Inject must run before the request is built, since
/// CreateOperationRequest reads the sequence and bytes it saved. Callbacks added through
/// AddCompletionCallback are chained, and all of them run from HandleResponse.
/// </summary>
internal sealed class SaveDataUploadRequest : global::QuitOnErrorCommand, global::ValidateSessionRequest, global::Svelto.Tasks.ITask, Svelto.ServiceLayer.IServiceRequest<global::DataChunk>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest, global::Svelto.Tasks.IAbstractTask
{
    public SaveDataUploadRequest() : base(global::StringLookup.Lookup(1458746903), global::StringLookup.Lookup(1458813782), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 32;
    }

    public void Inject(global::DataChunk payload)
    {
        // The chunk's Sequence serves as the entity id, both for the upload and to find the entity
        // when the answer comes.
        this.entityId = payload.Sequence;

        this.data = payload.Data;
    }

    private uint entityId;

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private byte[] data;

    private void SetDone(bool value)
    {
        this.done = value;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool done;

    public float GetProgress()
    {
        // Stays 0 until the response arrives and then jumps straight to 1, with no steps between.
        return this.progress;
    }

    private void SetProgress(float value)
    {
        this.progress = value;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float progress;

    public global::Svelto.Tasks.IAbstractTask AddCompletionCallback(System.Action<bool> onComplete)
    {
        // Callbacks combine, so each one added runs once per response; the same instance is
        // returned so calls can be chained.
        this.onCompleted += onComplete;

        return this;
    }

    private System.Action<bool> onCompleted;

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();

        request.OperationCode = this.GetOperationCode();

        System.Collections.Generic.Dictionary<byte, object> parameters;

        parameters = new System.Collections.Generic.Dictionary<byte, object>();

        // Convert.ToInt32 throws OverflowException for ids above int.MaxValue.
        parameters[(byte)31] = System.Convert.ToInt32(this.entityId);

        // Key 33 carries the raw bytes and key 31 above carries the id, e.g. sequence 7 is sent as
        // int 7.
        parameters[(byte)33] = this.data;

        request.Parameters = parameters;

        return request;
    }

    /// <summary>
    /// The cached entity data is updated only after the server answers. The callback runs before
    /// isDone turns true.
    /// </summary>
    public override void HandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        global::GlobalState.EntityById[this.entityId].sps = this.data;

        this.SetProgress(1f);

        if (this.onCompleted != null)
            this.onCompleted(true);

        this.SetDone(true);
    }
}
