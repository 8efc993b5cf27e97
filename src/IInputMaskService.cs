/// <summary>
/// Tells whether an input action of a category may act now. Single actions can be masked and
/// unmasked, or every action at once.
/// </summary>
internal interface IInputMaskService
{
    bool IsAllowed(InputMask.UserInputCategory category, int action);
    void SetAllMasked(bool masked);
    void Mask(InputMask.UserInputCategory category, int action);
    void Unmask(InputMask.UserInputCategory category, int action);
}
