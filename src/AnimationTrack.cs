/*
 * Stores a list of keyframes, each pairing a time with a map from an int id to a pose made of a
 * position and a rotation.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class AnimationTrack
{
	private List<AnimationTrack.Keyframe> bufferData;

	internal struct Keyframe
    {
        public float Time;

        /// <summary>
        /// Each keyframe carries its own map, so different keyframes can hold poses for different
        /// sets of ids.
        /// </summary>
        public Dictionary<int, AnimationTrack.Pose> Poses;
    }

    internal struct Pose
    {
        public Vector3 Position;
        public Quaternion Rotation;
    }
	
    public AnimationTrack()
        {
        }

    public void ApplyPoses(Dictionary<int, AnimationTrack.Pose> renderingInfo, float now)
        {
        }

    public AnimationTrack.Pose SamplePose(float t, int transparentID)
        {
            return default(AnimationTrack.Pose);
        }
}
