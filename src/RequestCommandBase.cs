/// <summary>
/// Abstract Photon result command at priority 9 without retries that registers itself with the
/// service singleton on Execute; ClearSession calls ClearAll on that singleton.
/// </summary>
internal abstract class RequestCommandBase<T0> : PhotonResultCommandBase<T0>
{
    public RequestCommandBase(string name, string message, int id) : base(name, message, id)
    {
    }

    protected override short Priority()
    {
        return 9;
    }

    protected override byte RetryCount()
    {
        return 0;
    }

    public override void Execute()
    {
        ServiceSingleton.Instance().Register(new ServiceRegistration(this));
    }

    protected void ClearSession()
    {
        ServiceSingleton.Instance().ClearAll();
    }
}
