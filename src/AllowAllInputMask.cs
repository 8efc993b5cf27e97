/// <summary>
/// Input mask that permits all input: IsAllowed returns true for any category and index, and
/// SetAllMasked, Mask and Unmask do nothing.
/// </summary>
internal sealed class AllowAllInputMask : IInputMaskService
{
    public AllowAllInputMask()
    {
    }

    public bool IsAllowed(InputMask.UserInputCategory a, int b)
    {
        return true;
    }

    public void SetAllMasked(bool a)
    {
    }

    public void Mask(InputMask.UserInputCategory a, int b)
    {
    }

    public void Unmask(InputMask.UserInputCategory a, int b)
    {
    }
}
