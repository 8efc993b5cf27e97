// Namespaces of the framework that files of the project import, but from which they use nothing.
namespace Svelto.ECS.Hybrid { }
namespace Svelto.ECS.Extended { }
namespace Svelto.ECS.Extensions.Pools { }
namespace Svelto.ECS.Schedulers { }
namespace Svelto.ECS.UnityShortHand { }
namespace Svelto.Emcil { }
namespace Svelto.ServiceLayer.Simple.Value.Result { }
namespace Svelto.Tasks.Unity { }
namespace Svelto.Utilities { }
