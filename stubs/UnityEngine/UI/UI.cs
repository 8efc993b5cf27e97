// The engine's stand-in: the namespaces of the engine's UI and event system, which src/ names in using directives and whose types it does not call.
namespace UnityEngine.UI
{
	internal static class Namespace
	{
	}
}

namespace UnityEngine.EventSystems
{
	internal static class Namespace
	{
	}
}
