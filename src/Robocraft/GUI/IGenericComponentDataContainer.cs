/*
 * Contract with generic methods to pack in a value of any type and unpack one as a requested type.
 */
namespace Robocraft.GUI
{
    public interface IGenericComponentDataContainer
    {
        T UnpackData<T>();
        void PackData<T>(T data);
    }
}
