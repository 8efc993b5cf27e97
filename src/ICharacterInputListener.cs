/// <summary>
/// A component that the character input mapper wires to the input that it wants, by what else it
/// is.
/// </summary>
internal interface ICharacterInputListener
{
}
