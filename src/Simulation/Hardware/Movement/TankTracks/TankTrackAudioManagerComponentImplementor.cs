namespace Simulation.Hardware.Movement.TankTracks
{
    /// <summary>
    /// The audio state of a machine's tank tracks: the event played, whether it plays, and the
    /// speed ratios that the audio follows.
    /// </summary>
    class TankTrackAudioManagerComponentImplementor : TransformData, IAudioPlayback, ISpeedRatio
    {
        public string audioEvent { get; set; }

        public bool audioPlaying { get; set; }

        public float maxSpeedRatio { get; set; }

        public float prevMaxSpeedRatio { get; set; }
    }
}
