internal abstract class RequestCommandBase<T0> : dgd<T0> where T0 : Svelto.Command.ICommand
{
    public RequestCommandBase(string name, string message, int id) : base(name, message, id)
    {
    }

    protected override short __nfd00e7c32a04fdf823de4141()
    {
        return 9;
    }

    protected override byte __neb4517646805e10393c6d423()
    {
        return 0;
    }

    public override void Execute()
    {
        // Registers with the shared service singleton; ClearSession clears every registration
        // there, not just this one.
        ServiceSingleton.Instance().Register(new ServiceRegistration(this));
    }

    protected void ClearSession()
    {
        ServiceSingleton.Instance().ClearAll();
    }
}
