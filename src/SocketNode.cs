/*
 * Svelto ECS node pairing a player roster with an item holder.
 */
using Svelto.ECS;
using UnityEngine;


internal sealed class SocketNode : NodeWithID
{
    public PlayerRoster previewData;
    public IItemHolder previewAnimatorComponent;
}
