/// <summary>
/// Abstract request at level 9 with no flags; Execute registers it with the shared
/// ServiceSingleton, and Cancel empties that singleton.
/// </summary>
internal abstract class ServiceRequestBase8 : EnumBase
{
    public ServiceRequestBase8(string hash, string slug, int zoom) : base(hash, slug, zoom) { }

    protected override short Level() { return 9; }
    protected override byte Flags() { return 0; }

    public override void Execute()
    {
        ServiceSingleton.Instance().Register(new ServiceRegistration(this));
    }

    /// <summary>
    /// Clears every registration held by the singleton, not only this request's.
    /// </summary>
    protected void Cancel()
    {
        ServiceSingleton.Instance().ClearAll();
    }
}
