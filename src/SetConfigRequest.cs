using Svelto.ServiceLayer;

/// <summary>
/// Sets a configuration value from the placeholder that holds it.
/// </summary>
interface SetConfigRequest : IServiceRequest<PlaceholderComponent>
{
}
