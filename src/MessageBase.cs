/// <summary>
/// Holds a WeaponIndex; the byte constructor calls the virtual Deserialize, which does nothing
/// here, and Serialize returns one zero byte.
/// </summary>
internal class MessageBase
{
    public int WeaponIndex;

    public MessageBase()
    {
    }

    public MessageBase(byte[] data)
    {
        Deserialize(data);
    }

    public virtual byte[] Serialize()
    {
        return new byte[1];
    }

    public virtual void Deserialize(byte[] data)
    {
    }
}
