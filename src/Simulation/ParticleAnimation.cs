/*
 * Particle animations for hit, explode, retract and spawn, each with a team and an enemy variant.
 */
namespace Simulation
{
    public enum ParticleAnimation
    {
        TEAM_HIT,
        ENEMY_HIT,
        TEAM_EXPLODE,
        ENEMY_EXPLODE,
        TEAM_RETRACT,
        ENEMY_RETRACT,
        TEAM_SPAWN,
        ENEMY_SPAWN,
    }
}
