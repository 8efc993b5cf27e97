/// <summary>
/// Lifetime of a shot: whether it has run out.
/// </summary>
internal interface ate
{
    bool IsExpired();
    void SetExpired(bool expired);
    bool __n9d0f903d42c3d25336da751d() { return IsExpired(); }
}
