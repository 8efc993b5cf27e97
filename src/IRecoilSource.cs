/// <summary>
/// Exposes one read-only float, recoilForce.
/// </summary>
interface IRecoilSource
{
    float recoilForce { get; }
}
