/// <summary>
/// Svelto ECS node that carries an IItemHolder, a MountTransforms and a WeaponConfig for one entity
/// id.
/// </summary>
internal sealed class EntityNode8 : Svelto.ECS.NodeWithID {
    public IItemHolder playerState;
    public MountTransforms position;
    public WeaponConfig health;
}
