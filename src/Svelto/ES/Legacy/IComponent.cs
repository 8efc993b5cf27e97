namespace Svelto.ES.Legacy
{
    /// <summary>
    /// Marks what the legacy engines root hands to the engines that accept its type.
    /// </summary>
    public interface IComponent
    {
    }
}
