// Namespaces of the project that files import, but from which they use nothing.
namespace Simulation.InputHandling { }
