/// <summary>
/// ECS engine that accepts HardwareDataNode only. For each added node it looks up weapon stats by
/// the node's item key and copies the effect duration into the node's weapon info as the radar
/// duration. Removal does nothing.
/// </summary>
internal sealed class WeaponStatsEngine6 : global::WeaponStatsLoader, global::Svelto.ECS.Internal.INodesEngine, global::Svelto.ECS.Internal.INodeEngine, global::Svelto.ECS.IEngine
{
	public global::System.Type[] AcceptedNodes()
	{
		return new global::System.Type[]
		{
			typeof(global::HardwareDataNode)
		};
	}

	public void Add(global::Svelto.ECS.INode obj)
	{
		global::HardwareDataNode node = obj as global::HardwareDataNode;
		// The key comes from the item holder's descriptor via ItemKeys.ToItemKey and indexes the
		// inherited weaponStats table.
		global::WeaponStatsData stats = this.weaponStats[global::ItemKeys.ToItemKey(node.itemHolder.itemDescriptor)];
		this.ApplyRadarDuration(node, stats);
	}

	public void Remove(global::Svelto.ECS.INode obj)
	{
	}

	private void ApplyRadarDuration(global::HardwareDataNode node, global::WeaponStatsData stats)
	{
		global::WeaponInfo allk = node.weaponInfo;
		allk.radarDuration = stats.effectDuration;
	}
}
