/*
 * Edge detection sources numbered from 1, so a default-initialized value of 0 matches no member.
 */
namespace Smaa
{
    public enum EdgeDetectionMethod
    {
        Luma = 1,
        Color = 2,
        Depth = 3
    }
}
