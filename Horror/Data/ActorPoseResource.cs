/*
 * Pairs one ActorPose value with an icon sprite as a serialized resource element; the pose is set
 * only by the constructor and can only be read afterwards.
 */
using System;
using UnityEngine;

namespace Horror.Data
{
    [Serializable]
    public class ActorPoseResource : ResourceElement
    {
        [SerializeField] private ActorPose m_Pose;
        [SerializeField] public Sprite icon;

        public ActorPoseResource(ActorPose pose)
        {
            this.m_Pose = pose;
        }

        public ActorPose Pose
        {
            get { return m_Pose; }
        }
    }
}
