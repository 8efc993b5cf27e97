/*
 * Contract for anything that accepts a GenericComponentMessage and dispatches it onward.
 */
namespace Robocraft.GUI
{
    public interface IGenericMessageDispatcher
    {
        void DispatchGenericMessage(GenericComponentMessage message);
    }
}
