/// <summary>
/// Lifetime of a shot: whether it has run out.
/// </summary>
internal interface ate
{
    bool IsExpired();
    void SetExpired(bool expired);
}
