/// <summary>
/// Readonly pair of name and FlagCountMessage; Clone builds a new message from IsEnabled and Amount
/// instead of sharing it.
/// </summary>
internal sealed class InviteRequestResponse
{
    public readonly string Name;
    public readonly FlagCountMessage Transform;

    public InviteRequestResponse(string name, FlagCountMessage transform)
    {
        Name = name;
        Transform = transform;
    }

    public InviteRequestResponse Clone()
    {
        return new InviteRequestResponse(Name, new FlagCountMessage(Transform.IsEnabled, Transform.Amount));
    }
}
