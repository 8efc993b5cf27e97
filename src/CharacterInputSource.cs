/*
 * Character input listener and Svelto component that receives CharacterInputState values.
 */
using Svelto.ES.Legacy;

internal interface CharacterInputSource : ICharacterInputListener, IComponent
{
    void HandleCharacterInput(CharacterInputState input);
}
