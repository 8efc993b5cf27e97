using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

/// <summary>
/// Switches each team's base shield (the FusionShieldController under the base) on and off as the
/// server sets the shields' states. A state that comes before the team's base is registered waits,
/// and a later tick applies it once the base is there.
/// </summary>
internal sealed class FusionShieldEngine : Svelto.ES.Legacy.IEngine, ITickable, IInitialize, IWaitForFrameworkDestruction
{
    // The battle context adds it to the legacy engines root; it takes no components there.
    public System.Type[] AcceptedComponents() { return new System.Type[0]; }
    public void Add(Svelto.ES.Legacy.IComponent component) { }
    public void Remove(Svelto.ES.Legacy.IComponent component) { }

    private readonly Dictionary<int, bool> pendingStates = new Dictionary<int, bool>();

    private readonly List<int> appliedTeams = new List<int>();

    [Inject]
    internal IDamageIndicatorEvents ShieldEvents { private get; set; }

    [Inject]
    internal TargetRegistryService Registry { private get; set; }

    [Inject]
    internal AiTeamService TeamService { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        ShieldEvents.OnShieldStateChanged(OnShieldStateChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ShieldEvents.UnsubscribeOnShieldStateChanged(OnShieldStateChanged);
    }

    /// <summary>
    /// The shield's id is its team's: the server sends one state a team.
    /// </summary>
    private void OnShieldStateChanged(int team, bool isShieldOn)
    {
        pendingStates[team] = isShieldOn;
        ApplyPendingStates();
    }

    public void Tick(float deltaSec)
    {
        if (pendingStates.Count > 0)
        {
            ApplyPendingStates();
        }
    }

    private void ApplyPendingStates()
    {
        foreach (KeyValuePair<int, bool> state in pendingStates)
        {
            if (TryApply(state.Key, state.Value))
            {
                appliedTeams.Add(state.Key);
            }
        }
        for (int i = 0; i < appliedTeams.Count; i++)
        {
            pendingStates.Remove(appliedTeams[i]);
        }
        appliedTeams.Clear();
    }

    /// <summary>
    /// False while the team's base is not registered yet. A base without a shield has nothing to
    /// switch, and its state is dropped.
    /// </summary>
    private bool TryApply(int team, bool isShieldOn)
    {
        if (!Registry.IsRegistered(TargetType.TeamBase, team))
        {
            return false;
        }
        int baseId = Registry.GetTargetId(TargetType.TeamBase, team);
        if (!TeamService.IsRegistered(TargetType.TeamBase, baseId))
        {
            return false;
        }
        FusionShieldController shield = TeamService.GetGameObject(TargetType.TeamBase, baseId).GetComponentInChildren<FusionShieldController>(true);
        if (shield != null)
        {
            shield.gameObject.SetActive(isShieldOn);
        }
        return true;
    }
}
