/// <summary>
/// A sampler variant that reports a fixed sample interval of 0.5.
/// </summary>
internal sealed class HalfRateModifier : SpeedSampler
{
        public HalfRateModifier()
        {
        }

        protected override float GetSampleInterval()
        {
            return 0.5f;
        }
}
