/*
 * Drives the chaingun spin visuals on every tick. Each node's spin progress comes from the
 * ChaingunNode with the same ID. That value turns a vortex renderer on above a threshold, heats or
 * cools a material property, and spins the barrel. When a node is added, its materials are cloned,
 * so edits reach only that node's renderers and not other users of the shared asset. Every node is
 * expected to have a matching ChaingunNode.
 */
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class SpinVortexEngine : SingleNodeEngine<SpinVortexNode>, IQueryableNodeEngine, ITickable, IEngine, ITickableBase
{
    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodeDatabase = value;
        }
    }

    public IEngineNodeDB GetNodeDatabase()
    {
        return this.nodeDatabase;
    }

    public void Tick(float deltaTime)
    {
        FasterReadOnlyListCast<INode, SpinVortexNode> fasterReadOnlyListCast = this.GetNodeDatabase().QueryNodes<SpinVortexNode>();
        for (int i = 0; i < fasterReadOnlyListCast.Count; i++)
        {
            SpinVortexNode spinVortexNode = fasterReadOnlyListCast[i];
            // Vortex and heat updates are optional per node, but every node's barrel is rotated.
            if (spinVortexNode.spinVortexComponent.spinVortexRenderer != null)
            {
                this.UpdateVortex(spinVortexNode);
            }
            if (spinVortexNode.heatEffectComponent.heatRenderers != null)
            {
                this.UpdateHeat(spinVortexNode, deltaTime);
            }
            this.RotateBarrel(spinVortexNode, deltaTime);
        }
    }

    private void UpdateVortex(SpinVortexNode node)
    {
        float num = this.GetSpinSpeed(node);
        float spinVortexThreshold = node.spinVortexComponent.spinVortexThreshold;
        // Only strictly above the threshold does the renderer get enabled; a spin equal to the
        // threshold leaves it off.
        node.spinVortexComponent.spinVortexRenderer.gameObject.SetActive(num > spinVortexThreshold);
    }

    private void UpdateHeat(SpinVortexNode node, float deltaTime)
    {
        for (int i = 0; i < node.heatEffectComponent.heatRenderers.Length; i++)
        {
            // Only the first material is read and written. It is the one that Add cloned.
            Material material = node.heatEffectComponent.heatRenderers[i].sharedMaterials[0];
            if (material.HasProperty(StringLookup.Lookup(1458820073)))
            {
                float num = this.GetSpinSpeed(node);
                float heatIncreaseSpeed = node.heatEffectComponent.heatIncreaseSpeed;
                float heatDecreaseSpeed = node.heatEffectComponent.heatDecreaseSpeed;
                float val = material.GetFloat(StringLookup.Lookup(1458820073));
                // Heat rises with spin and falls at a fixed rate, clamped between 0 and 1.
                // Example: heat 0.4, spin 1, increase 2, decrease 0.5, deltaTime 0.1 gives 0.4 +
                // (2 − 0.5) × 0.1 = 0.55. At zero spin the heat only decreases.
                val = Mathf.Clamp01(val + (num * heatIncreaseSpeed - heatDecreaseSpeed) * deltaTime);
                material.SetFloat(StringLookup.Lookup(1458820073), val);
            }
        }
    }

    private void RotateBarrel(SpinVortexNode node, float deltaTime)
    {
        float num = this.GetBarrelSpeed(node);
        if (num > 0f)
        {
            Transform spinBarrelTransform = node.spinTransformComponent.spinBarrelTransform;
            // Rotates about the barrel's own z-axis, at spin × scale degrees per second.
            spinBarrelTransform.Rotate(new Vector3(0f, 0f, num * deltaTime), Space.Self);
        }
    }

    private float GetBarrelSpeed(SpinVortexNode node)
    {
        float num = this.GetSpinSpeed(node);
        if (num <= 0f)
        {
            return 0f;
        }
        return node.spinTransformComponent.spinBarrelSpeedScale * num;
    }

    private float GetSpinSpeed(SpinVortexNode node)
    {
        // The cast assumes an indexable ChaingunNode exists under this node's ID. If the lookup
        // yields another type, the cast gives null and this line throws.
        return (this.GetNodeDatabase().QueryIndexableNodes<ChaingunNode>()[node.ID] as ChaingunNode).spinStateComponent.GetSpinState().spinProgress;
    }

    protected override void Add(SpinVortexNode node)
    {
        if (node.spinVortexComponent.spinVortexRenderer != null)
        {
            Renderer spinVortexRenderer = node.spinVortexComponent.spinVortexRenderer;
            // Gives this renderer its own material copy, so the vortex state of one node does not
            // show on others sharing the original.
            spinVortexRenderer.sharedMaterial = new Material(spinVortexRenderer.sharedMaterial);
        }
        if (node.heatEffectComponent.heatRenderers != null)
        {
            for (int i = 0; i < node.heatEffectComponent.heatRenderers.Length; i++)
            {
                Renderer renderer = node.heatEffectComponent.heatRenderers[i];
                int num = 0;
                Material[] sharedMaterials = renderer.sharedMaterials;
                // Only slot 0 is cloned, which matches the single slot that UpdateHeat reads. The
                // array is assigned back because reading sharedMaterials returns an array, and the
                // renderer changes only when an array is set on it.
                sharedMaterials[num] = new Material(sharedMaterials[num]);
                renderer.sharedMaterials = sharedMaterials;
            }
        }
    }

    protected override void Remove(SpinVortexNode node)
    {
    }

    private IEngineNodeDB nodeDatabase;
}
