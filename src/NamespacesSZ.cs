// Namespaces of the project that files import, but from which they use nothing.
namespace Simulation.Hardware.Movement.Shared { }
namespace Simulation.Hardware.Weapons.Shared.Emission { }
namespace Simulation.SubSystems.Pathing { }
namespace Simulation.Systems.Audio { }
namespace Simulation.Turrets { }
namespace Simulation.Visuals { }
namespace ServiceLayer.Requests { }
namespace ServiceLayer.Utils { }
namespace Robocraft.Networking { }
namespace Services.Web.Security { }
namespace Robocraft.Services.ChatWindow { }
namespace Robocraft.Services.PopoverSingleton { }
namespace SweetActionMenu { }
