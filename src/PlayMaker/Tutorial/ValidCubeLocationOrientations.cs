/*
 * Quarter-turn orientations for a tutorial cube check; Any is 4.
 */
namespace PlayMaker.Tutorial
{
    public enum ValidCubeLocationOrientations
    {
        Orientation_0,
        Orientation_90,
        Orientation_180,
        Orientation_270,
        Any
    }
}
