/*
 * Tints the renderers and particle systems under a GameObject with ally or enemy colors.
 * ColorizeHierarchy gathers mesh, skinned mesh and particle components. ApplyColors looks up each
 * material's shader name in the static shaderPhase table and writes the matching ColorScheme color
 * through a shared MaterialPropertyBlock, so the shared materials themselves are not edited.
 * Particle systems instead get one of two fixed start colors.
 */
using UnityEngine;
using System.Collections.Generic;

sealed class TeamColorizer
{
    private static readonly Color TargetAquisitionNotLockedColor = new Color(0, 0.29f, 1.0f);
    private static readonly Color TargetAquisitionNotLockedColorEmissive = new Color(0, 0.431f, 1.0f);
    private static readonly Color TargetAquisitionNotLockedColorEmissiveEnemy = new Color(0.7f, 0.0f, 0.0f);

    private static readonly Color TargetAquisitionLockedColor = new Color(0, 0.431f, 1.0f, 1.0f);
    private static readonly Color TargetAquisitionLockedColorEnemy = new Color(1.0f, 0, 0, 1.0f);

    private static readonly Color TargetAquisitionNotLockedSelfOperationPoster = new Color(0, 0.376f, 1.0f, 0.49f);
    private static readonly Color TargetAquisitionNotLockedSelfOperationPosterEnemy = new Color(0.506f, 0.0f, 0.0f, 0.435f);

    private static readonly Color TargetAquisitionLockedSelfOperationPoster = new Color(0.45f, 0.75f, 0.905f, 1);
    private static readonly Color TargetAquisitionLockedSelfOperationPosterEnemy = new Color(0.875f, 0.27f, 0.27f, 1);

    private static readonly Color TargetAquisitionNotLockedRSA = new Color(0, 0.39f, 1.0f, 1);
    private static readonly Color TargetAquisitionLockedRSA = new Color(0.86f, 0.057f,0.057f, 1);

    private static readonly Color TargetAquisitionLockedOutOfRange = new Color(0, 0.38f, 0.99f, 1);
    private static readonly Color TargetAquisitionNotLockedOutOfRange = new Color(1, 0, 0, 1);

    private static readonly Color TargetAquisitionLockedDestroyable = new Color(1.0f, 0.01f, 0.05f);
    private static readonly Color TargetAquisitionNotLockedDestroyable = new Color(0, 0.431f, 1.0f);

    /// <summary>
    /// A single block is reused for every renderer; GetPropertyBlock clears and refills it from
    /// each renderer before use, so values do not carry over from one renderer to the next.
    /// </summary>
    private MaterialPropertyBlock propBlock = new MaterialPropertyBlock();

    private Dictionary<int, Material> rendererDefaultMaterials = new Dictionary<int, Material>();
    private Dictionary<int, Material> rendererTransitionMaterials = new Dictionary<int, Material>();

    /// <summary>
    /// Maps shader names to the property name and colors to apply. The collection initializer adds
    /// entries with Add, so two equal keys would throw when the type first initializes. Shaders not
    /// listed here are left untouched by ApplyColors.
    /// </summary>
    private static readonly Dictionary<string, ColorScheme> shaderPhase = new Dictionary<string, ColorScheme>()
    {
        { StringLookup.Lookup(1458700565), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy, true) },
        { StringLookup.Lookup(1458700618), new ColorScheme(StringLookup.Lookup(1458700441), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458700424), new ColorScheme(StringLookup.Lookup(1458700441), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458700511), new ColorScheme(StringLookup.Lookup(1458700441), TargetAquisitionNotLockedColor, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458700341), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy, true) },
        { StringLookup.Lookup(1458700414), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy, true) },
        { StringLookup.Lookup(1458700371), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionLockedOutOfRange, TargetAquisitionNotLockedOutOfRange, true) },
        { StringLookup.Lookup(1458701216), new ColorScheme(StringLookup.Lookup(1458701190), TargetAquisitionLockedSelfOperationPoster, TargetAquisitionLockedSelfOperationPosterEnemy) },
        { StringLookup.Lookup(1458701288), new ColorScheme(StringLookup.Lookup(1458736824), TargetAquisitionLockedColor, TargetAquisitionLockedColorEnemy) },
        { StringLookup.Lookup(1458701250), new ColorScheme(StringLookup.Lookup(1458736824), TargetAquisitionLockedColor, TargetAquisitionLockedColorEnemy) },
        { StringLookup.Lookup(1458701084), new ColorScheme(StringLookup.Lookup(1458736824), TargetAquisitionNotLockedSelfOperationPoster, TargetAquisitionNotLockedSelfOperationPosterEnemy) },
        { StringLookup.Lookup(1458701167), new ColorScheme(StringLookup.Lookup(1458736824), TargetAquisitionNotLockedRSA, TargetAquisitionLockedRSA) },
        { StringLookup.Lookup(1458700989), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionLockedOutOfRange, TargetAquisitionNotLockedOutOfRange) },
        { StringLookup.Lookup(1458700949), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458701018), new ColorScheme(StringLookup.Lookup(1458736824), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458700842), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458700806), new ColorScheme(StringLookup.Lookup(1458700637), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458701753), new ColorScheme(StringLookup.Lookup(1458700441), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) },
        { StringLookup.Lookup(1458701723), new ColorScheme(StringLookup.Lookup(1458700441), TargetAquisitionNotLockedColorEmissive, TargetAquisitionNotLockedColorEmissiveEnemy) }
    };

    public void ColorizeHierarchy(bool isEnemy, GameObject root)
    {
        // The true argument includes inactive children, so parts that are switched off now are
        // colored as well.
        MeshRenderer[] meshRenderers = root.GetComponentsInChildren<MeshRenderer>(true);
        SkinnedMeshRenderer[] skinnedRenderers = root.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        ApplyColors(isEnemy, meshRenderers);
        ApplyColors(isEnemy, skinnedRenderers);

        ParticleSystem[] particles = root.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            // Particle systems that carry the looked-up tag keep their own start color.
            if (!particles[i].CompareTag(StringLookup.Lookup(1458701809)))
            {
                // Enemies get (1, 0.01, 0.05) and others get (0, 0.431, 1), both with alpha 1
                // because they are built from three components.
                particles[i].startColor = isEnemy ? TargetAquisitionLockedDestroyable : TargetAquisitionNotLockedDestroyable;
            }
        }
    }

    /// <summary>
    /// Renderer[] accepts both MeshRenderer[] and SkinnedMeshRenderer[] through array covariance,
    /// so one loop serves both arrays.
    /// </summary>
    private void ApplyColors(bool isEnemy, Renderer[] renderers)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            // sharedMaterials is read rather than materials, so no per-renderer material copies
            // are created.
            Material[] materials = renderers[i].sharedMaterials;
            // Starts from the renderer's current block, so overrides already set on it are kept
            // alongside the new color.
            renderers[i].GetPropertyBlock(propBlock);

            for (int j = 0; j < materials.Length; j++)
            {
                // Empty material slots are skipped instead of throwing when their shader is read.
                if (materials[j] == null)
                    continue;

                string shaderName = materials[j].shader.name;
                ColorScheme scheme;
                if (shaderPhase.TryGetValue(shaderName, out scheme))
                {
                    // Enemies get the scheme's SecondaryColor and allies its PrimaryColor, written
                    // under the property named by scheme.Name.
                    Color color = isEnemy ? scheme.SecondaryColor : scheme.PrimaryColor;
                    propBlock.SetColor(scheme.Name, color);

                    // Highlighted schemes also set OutlineColor on one fixed property, the same
                    // for enemies and allies.
                    if (scheme.IsHighlighted)
                        propBlock.SetColor(StringLookup.Lookup(1458701784), scheme.OutlineColor);

                    // The block applies to the whole renderer, not only to this material slot.
                    renderers[i].SetPropertyBlock(propBlock);
                    // Only the first material with a listed shader sets colors. Later slots on the
                    // same renderer are not checked, and a renderer with no listed shader is never
                    // written.
                    break;
                }
            }
        }
    }
}
