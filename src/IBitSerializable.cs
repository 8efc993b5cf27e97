/// <summary>
/// Lets an object pass its state through a UnityEngine.BitStream with a single Serialize call.
/// </summary>
interface IBitSerializable
{
    void Serialize(UnityEngine.BitStream stream);
}
