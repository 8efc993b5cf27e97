/*
 * A decal object pool that also deactivates each decal's game object after the base pool takes it
 * back, whether it is recycled by integer or string key.
 */
using Simulation;

internal sealed class CrackDecalPool2 : ObjectPool<CrackDecalProjectorAutoRecycleBehaviour>
{
    public CrackDecalPool2()
    {
    }

    public override void Recycle(CrackDecalProjectorAutoRecycleBehaviour a, int b)
    {
        base.Recycle(a, b);
        a.gameObject.SetActive(false);
    }

    public override void Recycle(CrackDecalProjectorAutoRecycleBehaviour a, string b)
    {
        base.Recycle(a, b);
        a.gameObject.SetActive(false);
    }
}
