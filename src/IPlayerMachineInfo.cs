/// <summary>
/// Read-write machine and player ids, a Team number, and an onMyTeam flag stored separately from
/// Team.
/// </summary>
interface IPlayerMachineInfo
{
    int machineId { get; set; }
    int playerId { get; set; }
    int Team { get; set; }
    bool onMyTeam { get; set; }
}
