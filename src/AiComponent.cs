/// <summary>
/// Component of a machine's part that its nodes name Ai: where the part's force acts, which the
/// wheel physics reads, and the particle systems that a thruster plays while it pushes.
/// </summary>
internal interface AiComponent : IForcePointTransform, IParticleEffects
{
}
