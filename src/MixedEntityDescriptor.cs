/*
 * Declares one entity made from MonoBehaviour components, with three class node builders and three
 * struct node builders.
 */
using Svelto.ECS;
using UnityEngine;

internal sealed class MixedEntityDescriptor : GenericMixedEntityDescriptor<NodeBuilder<ItemNode2>, NodeBuilder<PlayerNode8>, NodeBuilder<PlayerNode6>, StructNodeBuilder<HoverNode>, StructNodeBuilder<HoverStructNode>, StructNodeBuilder<HoverNode2>>
{
	public MixedEntityDescriptor(MonoBehaviour[] components) : base(components)
	{
	}
}
