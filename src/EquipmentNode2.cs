/// <summary>
/// Svelto ECS node with ID that carries position, item holder, item slots, shot stats and cube info
/// references.
/// </summary>
internal sealed class EquipmentNode2 : global::Svelto.ECS.NodeWithID
{
	public global::PositionComponent Details;

	public global::IItemHolder Stats;

	public global::IItemSlots Transform;

	public global::ShotStats Owner;

	public global::CubeInfoSource Visual;
}
