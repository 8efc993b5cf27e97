/// <summary>
/// Static helpers: a random spread factor shaped by the normal density curve, a uniform random
/// angle, and the point on a segment closest to a given point.
/// </summary>
internal sealed class SpreadMath {
    /// <summary>
    /// 6.2831855 is 2π, so this is the normal density's scale factor 1/√(2π), about 0.399.
    /// </summary>
    private static readonly float InverseSqrtTwoPi = 1f / UnityEngine.Mathf.Sqrt(6.2831855f);
    public static float GaussianSpread() {
        // A uniform sample in [0, 2] that is passed through the standard normal density; it is not
        // itself a normally distributed draw.
        float sample = UnityEngine.Random.Range(0f, 2f);
        float density = UnityEngine.Mathf.Exp(-sample * sample * 0.5f) * InverseSqrtTwoPi;
        // The density falls from 0.399 at a sample of 0 to about 0.054 at 2, so the spread rises
        // from about 0.003 to about 0.865.
        float spread = 1f - density * 2.5f;
        return spread;
    }
    public static float RandomAngle() {
        // A uniform value in degrees between 0 and 360.
        return UnityEngine.Random.Range(0f, 360f);
    }
    public static UnityEngine.Vector3 ClosestPointOnSegment(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Vector3 point) {
        // Coincident ends give no direction to project onto.
        if (start == end) {
            return start;
        }
        float t;
        UnityEngine.Vector3 segment;
        float lengthSqr, projection;
        UnityEngine.Vector3 closest;
        UnityEngine.Vector3 toPoint = point - start;
        segment = end - start;
        // The projection uses only x and y, so t ignores z, while the result still interpolates
        // all three components.
        lengthSqr = segment.x * segment.x + segment.y * segment.y;
        projection = toPoint.x * segment.x + toPoint.y * segment.y;
        t = projection / lengthSqr;
        // Clamping keeps the result on the segment: t below 0 gives start and t above 1 gives end.
        if (t < 0f) {
            t = 0f;
        } else if (t > 1f) {
            t = 1f;
        }
        closest = start + segment * t;
        return closest;
    }
}
