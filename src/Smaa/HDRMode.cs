namespace Smaa
{
    /// <summary>
    /// HDR setting with Auto as zero, so an uninitialized field defaults to Auto.
    /// </summary>
    public enum HDRMode
    {
        Auto = 0,
        On = 1,
        Off = 2
    }
}
