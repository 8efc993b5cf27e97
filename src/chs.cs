/// <summary>
/// The value that auc dispatches to ChsObserver; nothing in the client builds one.
/// </summary>
internal sealed class chs
{
}
