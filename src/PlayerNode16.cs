/*
 * Node holding a WeaponConfig, a CameraDataNode and an IItemHolder under an ID.
 */
using Svelto.ECS;

internal sealed class PlayerNode16 : NodeWithID
{
  public WeaponConfig MovementData;
  public CameraDataNode CameraData;
  public IItemHolder WeaponData;
}
