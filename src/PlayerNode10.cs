/// <summary>
/// ECS node holding four component references for one entity ID.
/// </summary>
internal sealed class PlayerNode10 : Svelto.ECS.NodeWithID
{
   public CloakEquipEvent Position;

   public BodyData Health;

   public IHealthState Inventory;

   public IDualFloatControl Controls;
}
