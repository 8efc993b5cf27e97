// Namespaces of the project that files import, but from which they use nothing.
namespace Arcane.Utility { }
namespace AssemblyCSharp { }
namespace Axion { }
namespace BackendCommon.Avatar { }
namespace Battle.Hud { }
namespace Services.Web.Analytics { }
namespace Simulation.BattleArena.Equalizer { }
namespace Simulation.BR { }
