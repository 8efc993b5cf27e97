/*
 * Holds three services that the injection container sets through [Inject] property setters. Their
 * getters are private, so only this class can read them.
 */
using Svelto.IoC;

internal sealed class ServiceDependencies
{
    //! Services
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    ConnectionIdRegistry _configProvider;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    WeaponTargetMap _catalog;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    EntityMap _resourceLoader;

    public ServiceDependencies()
    {
    }

    [Inject]
    public ConnectionIdRegistry ConfigProvider { private get { return _configProvider; } set { _configProvider = value; } }

    [Inject]
    public WeaponTargetMap Catalog { private get { return _catalog; } set { _catalog = value; } }

    [Inject]
    public EntityMap ResourceLoader { private get { return _resourceLoader; } set { _resourceLoader = value; } }

    /// <summary>
    /// Returns null on every call, so callers get no payload.
    /// </summary>
    public byte[] GetPayload()
    {
        return null;
    }
}
