/*
 * Context that accepts components being added or removed.
 */
namespace Svelto.ES.Legacy
{
    public interface IEntitySystemContext
    {
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
