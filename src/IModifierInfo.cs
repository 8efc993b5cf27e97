/// <summary>
/// Two read-only booleans: whether the modifier is valid and whether it affects max speed.
/// </summary>
interface IModifierInfo
{
    bool isValid { get; }
    bool affectsMaxSpeed { get; }
}
