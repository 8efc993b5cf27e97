/// <summary>
/// Awards the heal achievement when a player in the local player's group goes from 20 percent
/// health or less to full in a chain of hits. The hit listener is attached once dependencies are
/// injected and detached when the framework is destroyed. healStartTimes keeps, per target id, the
/// time of the last qualifying hit.
/// </summary>
internal sealed class HealAchievementTracker : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
    private Achievements.IAchievementManager achievementManager;
    private System.Collections.Generic.Dictionary<int, System.DateTime> healStartTimes = new System.Collections.Generic.Dictionary<int, System.DateTime>();
    private TargetLockTracker lockTracker;
    private RatingTracker ratingTracker;
    public HealAchievementTracker() {
    }
    [Svelto.IoC.Inject]
    private Achievements.IAchievementManager AchievementManager {
        get {
            return achievementManager;
        }
        set {
            achievementManager = value;
        }
    }
    [Svelto.IoC.Inject]
    private TargetLockTracker LockTracker {
        get {
            return lockTracker;
        }
        set {
            lockTracker = value;
        }
    }
    [Svelto.IoC.Inject]
    private RatingTracker Ratings {
        get {
            return ratingTracker;
        }
        set {
            ratingTracker = value;
        }
    }
    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        Ratings.AddHitListener(OnHit);
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        Ratings.RemoveHitListener(OnHit);
    }
    private void OnHit(int shooterId, Simulation.Hardware.Weapons.TargetType targetType, int targetId, float healthFraction) {
        // Only positive health fractions count, self-hits are excluded by comparing ids, and the
        // target and shooter must pass the lock tracker's group and local checks.
        if (healthFraction > 0f && shooterId != targetId && LockTracker.IsSameGroupAsLocal(Simulation.Hardware.Weapons.TargetType.Player, targetId) && LockTracker.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, shooterId)) {
            // Rounds up: 0.2 gives 20 and can open a window, while 0.201 gives 21 and cannot.
            int percent = UnityEngine.Mathf.CeilToInt(healthFraction * 100f);
            if (healStartTimes.ContainsKey(targetId)) {
                // Each hit within 1.5 seconds of the last recorded one restarts the timer, so the
                // chain may last longer overall as long as no gap exceeds 1.5 seconds; a longer
                // gap drops the entry.
                if ((System.DateTime.UtcNow - healStartTimes[targetId]).TotalSeconds <= 1.5) {
                    if (percent == 100) {
                        AchievementManager.CompletedHealFrom20To100();
                    } else {
                        healStartTimes[targetId] = System.DateTime.UtcNow;
                    }
                } else {
                    healStartTimes.Remove(targetId);
                }
            } else if (percent <= 20) {
                // A window opens only at 20 percent or below; higher readings with no entry are
                // ignored.
                healStartTimes.Add(targetId, System.DateTime.UtcNow);
            }
        }
    }
}
