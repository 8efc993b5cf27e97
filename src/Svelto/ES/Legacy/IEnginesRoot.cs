/*
 * Root that registers engines and components, adding and removing each kind separately.
 */
namespace Svelto.ES.Legacy
{
    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
        void RemoveEngine(IEngine engine);
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
