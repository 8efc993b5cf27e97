using System;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A tank track's scrolling texture: the track's radius (auee), the renderer whose texture
    /// offset scrolls (aueg), the offset so far (auef), and the last rpm samples averaged over
    /// numberFramesToAvg frames (aueh).
    /// </summary>
    [Serializable]
    internal sealed class TrackScrollItem
    {
        public float auee;
        public Renderer aueg;
        public float scrollScale = 1f;
        public int numberFramesToAvg;

        [NonSerialized]
        public float auef;
        [NonSerialized]
        public Queue<float> aueh = new Queue<float>();
    }
}
