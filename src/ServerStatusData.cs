/// <summary>
/// Who owns the items of one machine as it loads: the player, the team, the machine and whether it
/// is played here, an enemy's and visible. ItemEntityBuilder hands the same instance to every entity
/// it builds for that load, as the owner component of its nodes; a machine's grouped movement
/// entities share the machine's group.
/// </summary>
internal sealed class ServerStatusData : WeaponConfig
{
    private readonly int playerId;
    private readonly int team;
    private readonly int machineId;
    private readonly bool isLocal;
    private readonly bool isEnemy;
    private readonly bool isVisible;

    public ServerStatusData(int playerId, int team, int machineId, bool isLocal, bool isEnemy, bool isVisible)
    {
        this.playerId = playerId;
        this.team = team;
        this.machineId = machineId;
        this.isLocal = isLocal;
        this.isEnemy = isEnemy;
        this.isVisible = isVisible;
    }

    /// <summary>
    /// The struct-node group of the machine's grouped movement entities.
    /// </summary>
    public int GetDepth()
    {
        return machineId;
    }

    /// <summary>
    /// The local machine's movement cubes get the machine descriptor, with the nodes that drive the
    /// machine; the others only the cube descriptor.
    /// </summary>
    public bool UsesMachineDescriptor()
    {
        return isLocal;
    }

    public bool IsEnemy()
    {
        return isEnemy;
    }

    public bool IsVisible()
    {
        return isVisible;
    }

    // The load carries no ammunition or lock state: the counts are none and nothing is locked.
    public int GetHitCount() { return 0; }
    public int GetShotCount() { return 0; }
    public int GetMaxCount() { return 0; }
    public bool IsAvailable() { return true; }
    public bool IsEmpty() { return false; }
    public bool IsLocked() { return false; }

    public int GetMachineId() { return machineId; }
    public int GetOwnerId() { return playerId; }
    public int GetPlayerId() { return playerId; }
    public int GetTeam() { return team; }
    public bool IsLocal() { return isLocal; }
    public bool IsRemote() { return !isLocal; }
    public bool IsLocalPlayer() { return isLocal; }
    public bool IsInControl() { return isLocal; }
    // No machine is spectated as it loads; the spectator camera picks one later.
    public bool IsSpectated() { return false; }
    // The builder loads players' machines (TargetType.Player).
    public bool IsPlayer() { return true; }
    public bool IsAI() { return false; }
    // Driven here by the AI (physics, the first item selected).
    public bool IsAiDriven() { return IsAI(); }
}
