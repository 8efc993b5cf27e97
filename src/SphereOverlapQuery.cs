/*
 * Wraps Physics.OverlapSphereNonAlloc with one static 200-slot buffer, so a query allocates no new
 * array.
 */
using UnityEngine;

internal sealed class SphereOverlapQuery
{
    private static Collider[] emptyResults;
    /// <summary>
    /// Shared across calls: each query overwrites the returned array, and colliders beyond the
    /// 200th are not reported.
    /// </summary>
    private static Collider[] resultBuffer;

    static SphereOverlapQuery()
    {
        Collider[] colliders = new Collider[0];
        SphereOverlapQuery.emptyResults = colliders;
        colliders = new Collider[200];
        SphereOverlapQuery.resultBuffer = colliders;
        return;
    }

    public SphereOverlapQuery()
    {
        return;
    }

    /// <summary>
    /// Only the first returned count entries are valid, because later slots can hold colliders from
    /// earlier queries. With no hits, the shared zero-length array is returned instead.
    /// </summary>
    public static int OverlapSphere(ref Vector3 centre, float radius, int layerMask, out Collider[] results)
    {
        int num = Physics.OverlapSphereNonAlloc(centre, radius, SphereOverlapQuery.resultBuffer, layerMask);
        if (num > 0)
        {
            results = SphereOverlapQuery.resultBuffer;
            return num;
        }
        results = SphereOverlapQuery.emptyResults;
        return 0;
    }
}
