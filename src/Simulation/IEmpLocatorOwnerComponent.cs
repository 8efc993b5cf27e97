/*
 * Read-only owner data for an EMP locator: player id, machine id, and team flag.
 */
namespace Simulation
{
    public interface IEmpLocatorOwnerComponent
    {
        int ownerId { get; }
        int ownerMachineId { get; }
        bool isOnMyTeam { get; }
    }
}
