/// <summary>
/// Input mask that allows every category. The query returns true and the other members do nothing.
/// </summary>
internal sealed class AllowAllInputMask : IInputMaskService
{
    public AllowAllInputMask()
    {
    }

    public bool __n567497602687285cf4aea6a0(InputMask.UserInputCategory a, int b)
    {
        return true;
    }

    public void __n26b2cba6c700a73ab28a728a(bool a)
    {
    }

    public void __n9cb023d2ac9fae31838ef8c9(InputMask.UserInputCategory a, int b)
    {
    }

    public void __nda9853379b451fd8b5f43730(InputMask.UserInputCategory a, int b)
    {
    }
}
