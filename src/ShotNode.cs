/*
 * Entity node with an id that carries one FadeableView as its shot data.
 */
using Svelto.ECS;

internal sealed class ShotNode : NodeWithID {
	public FadeableView shotData;
	public ShotNode() {
	}
}
