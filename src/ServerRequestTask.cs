/*
 * Service request for opcode 92 that loads curve data and caches it in GlobalState.Session. When
 * the cache is set, Execute calls the succeed callback with a CurveData built from it and marks
 * the task done without contacting the server. Otherwise the base request runs, and ParseResponse
 * reads the response table, stores a new CurveData in the session and returns one built from it.
 * isDone and progress let a task runner wait on this request; they become true and 1 only through
 * MarkDone.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.Tasks;

internal sealed class ServerRequestTask : ServiceRequestBase9<CurveData>, IPhotonRequest3, ITask
{
    bool  _isDone;
    float _progress;

    public ServerRequestTask() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 92;
    }

    public override void Execute()
    {
        if (GlobalState.Session != null)
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(new CurveData(GlobalState.Session));
            }

            MarkDone();
        }
        else
        {
            base.Execute();
        }
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }

    protected override CurveData ParseResponse(OperationResponse response)
    {
        // Key 110 holds a Hashtable with an int array and two floats; each cast throws if a type
        // differs.
        Hashtable data = (Hashtable)response[110];
        int[] points = (int[])data[StringLookup.Lookup(1458811229)];
        float first = (float)data[StringLookup.Lookup(1458811206)];
        float second = (float)data[StringLookup.Lookup(1458811043)];

        GlobalState.Session = new CurveData(points, first, second);
        MarkDone();

        return new CurveData(GlobalState.Session);
    }

    void MarkDone()
    {
        SetDone(true);
        SetProgress(1f);
    }

    public IAbstractTask ContinueWith(Action<bool> onComplete)
    {
        return null;
    }

    public bool isDone
    {
        get { return _isDone; }
    }

    void SetDone(bool value)
    {
        _isDone = value;
    }

    public float GetProgress()
    {
        return _progress;
    }

    void SetProgress(float value)
    {
        _progress = value;
    }
}
