/*
 * Svelto ECS node that adds a single CameraEffectsData field to NodeWithID.
 */
using Svelto.ECS;

internal sealed class ExtraDataNode : NodeWithID
{
	public CameraEffectsData                            CameraEffects;
}
