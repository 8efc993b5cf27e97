/*
 * Input listener component that handles editing input given as an AxisValueBuffer.
 */
using Svelto.ES.Legacy;

internal interface ComponentBase3 : ICharacterInputListener, IComponent
{
    void HandleEditingInput(AxisValueBuffer input);
}
