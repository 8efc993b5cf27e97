/// <summary>
/// Exposes a read-only speed modifier and a settable min items modifier.
/// </summary>
interface ControllerComponent
{
    float speedModifier { get; }


    float minItemsModifier { get; set; }
}
