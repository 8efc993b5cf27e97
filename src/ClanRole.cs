/// <summary>
/// Three membership ranks, Member, Officer and Leader, implicitly numbered 0 to 2 in declaration
/// order.
/// </summary>
internal enum ClanRole
{
    Member,
    Officer,
    Leader
}
