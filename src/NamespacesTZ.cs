// Namespaces of the project that files import, but from which they use nothing.
namespace Simulation.Time { }
namespace Simulation.UI { }
namespace UI { }
namespace UI.Loading { }
namespace Simulation.Hardware.Weapons.Utility { }
namespace Services.Web.Types.Social { }
namespace Services.Web.Types.Party { }
