/// <summary>
/// Two kinds with explicit values, so default(InputEventKind) is ButtonClick, the kind equal to 0.
/// </summary>
enum InputEventKind
{
    ButtonClick = 0,
    Command = 1,
}
