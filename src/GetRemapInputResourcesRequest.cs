using Svelto.ServiceLayer;

/// <summary>
/// Loads the input remapping resources, before the menu scene.
/// </summary>
internal interface GetRemapInputResourcesRequest : IServiceRequest
{
}
