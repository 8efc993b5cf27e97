using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Modules
{
    /// <summary>
    /// Implementor on a teleport module cube: its teleport's state (where to, how far, for how long
    /// still, whether it runs, and its start and end), its timings (from its stats), and its
    /// effects, the team's and the enemies'.
    /// </summary>
    internal sealed class TeleportModuleImplementor : MonoBehaviour, ArenaSettings, PlayerRoster, ChunkMesh
    {
        public GameObject startAlly, trailAlly, glowAlly, endAlly, startEnemy, trailEnemy, glowEnemy, endEnemy;

        Dispatcher<ArenaSettings, int> _started, _ended;

        public Dispatcher<ArenaSettings, int> teleportStarted { get { return _started ?? (_started = new Dispatcher<ArenaSettings, int>(this)); } }
        public Dispatcher<ArenaSettings, int> teleportEnded { get { return _ended ?? (_ended = new Dispatcher<ArenaSettings, int>(this)); } }
        public Vector3 destination { get; set; }
        public float distance { get; set; }
        public float teleportTimer { get; set; }
        public bool teleportActivated { get; set; }
        public float teleportTime { get; set; }
        public float cameraTime { get; set; }
        public float cameraDelay { get; set; }
        public GameObject teleportStartEffectAlly { get { return startAlly; } }
        public GameObject teleportTrailEffectAlly { get { return trailAlly; } }
        public GameObject teleportGlowingCenterEffectAlly { get { return glowAlly; } }
        public GameObject teleportEndEffectAlly { get { return endAlly; } }
        public GameObject teleportStartEffectEnemy { get { return startEnemy; } }
        public GameObject teleportTrailEffectEnemy { get { return trailEnemy; } }
        public GameObject teleportGlowingCenterEffectEnemy { get { return glowEnemy; } }
        public GameObject teleportEndEffectEnemy { get { return endEnemy; } }
    }
}
