namespace Svelto.ECS
{
    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
    }

    /// <summary>
    /// Builds entities from their descriptors. The nodes reach the engines and the database when
    /// the root's scheduler next submits them.
    /// </summary>
    public interface IEntityFactory
    {
        void BuildEntity(int ID, EntityDescriptor ED);
        void BuildEntityInGroup(int entityID, int groupID, EntityDescriptor ED);
        void BuildMetaEntity(int metaEntityID, EntityDescriptor ED);
    }
}
