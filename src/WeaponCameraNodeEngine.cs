/*
 * Copies camera delay, camera time and teleport time from loaded weapon stats into the preview
 * data of each added socket node. Only SocketNode is accepted, and removal does nothing.
 */
using Svelto.ECS;
using Svelto.ECS.Internal;
using System;

using Simulation.Hardware.Weapons;
using UnityEngine;




internal sealed class WeaponCameraNodeEngine : WeaponStatsLoader, INodesEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(SocketNode)
		};
	}

	public void Add(INode node)
	{
		SocketNode socketNode = node as SocketNode;
		// Stats are looked up by the item key derived from the node's preview item descriptor.
		WeaponStatsData weaponStatsData = this.weaponStats[ItemKeys.ToItemKey(socketNode.previewAnimatorComponent.itemDescriptor)];
		this.ApplyStats(socketNode, weaponStatsData);
	}

	public void Remove(INode node)
	{
	}

	private void ApplyStats(SocketNode socketNode, WeaponStatsData weaponStats)
	{
		socketNode.previewData.cameraDelay = weaponStats.cameraDelay;
		socketNode.previewData.cameraTime = weaponStats.cameraTime;
		socketNode.previewData.teleportTime = weaponStats.teleportTime;
	}
}
