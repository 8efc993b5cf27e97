/*
 * Loads a PlaceholderComponent config through a GetConfigRequest and reports through IsReady when
 * it is available. The config is kept in a static field, so instances injected after the first
 * load are ready as soon as injection ends, with no second request. IsReady stays false until the
 * request answers.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ConfigLoader : IInitialize
{
    private static PlaceholderComponent _config;
    private bool _ready;

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    public bool IsReady()
    {
        return _ready;
    }

    void IInitialize.OnDependenciesInjected()
    {
        if (_config == null)
        {
            LoadConfig();
        }
        else
        {
            _ready = true;
        }
    }

    private void OnConfigLoaded(PlaceholderComponent config)
    {
        _config = config;
        _ready = true;
    }

    private void LoadConfig()
    {
        IServiceRequest request = RequestFactory.Create<GetConfigRequest>().SetAnswer(new ServiceAnswer<PlaceholderComponent>(OnConfigLoaded));
        request.Execute();
    }
}
