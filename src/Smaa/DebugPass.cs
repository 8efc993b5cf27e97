/*
 * Debug output choices: off, or showing edges or weights, with Off as the default zero value.
 */
namespace Smaa
{
    public enum DebugPass
    {
        Off = 0,
        Edges = 1,
        Weights = 2
    }
}
