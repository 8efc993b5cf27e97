/*
 * Svelto ECS node grouping one entity's body, movement, stats, effect, audio owner and score
 * components.
 */
using Svelto.ECS;
using UnityEngine;


internal sealed class ModelNode : NodeWithID
{
    public BodyData TargetProtection;
    public MovementData2 AerofoilSoundController;
    public StatsComponent GrapplingHook;
    public EffectComponent LockOnController;
    public IAudioOwner HealthFeedback;
    public ScoreComponent BlinkingEffectController;
}
