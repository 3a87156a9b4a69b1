/*
 * Asset that holds one resource element per ActorPose value. On every enable it rebuilds its
 * element list through DataUtility. Find returns the entry for a given pose.
 */
using System.Linq;
using Horror.Data;
using Horror.Utility;
using UnityEngine;

namespace Horror.Data
{
    [CreateAssetMenu(menuName = "Horror/Data/Create actor pose resource package", fileName = "ActorPoseResources")]
    public class ActorPoseResourcePackage : ResourcePackage<ActorPoseResourcePackage, ActorPoseResource>
    {
        public ActorPoseResource Find(ActorPose pose)
        {
            // First throws InvalidOperationException when no element has the requested pose.
            return Elements.First(item => item.Pose == pose);
        }

        protected virtual void OnEnable()
        {
            // Assigns a new list to m_Elements; enumSelector reads the pose stored in each element
            // and builderFunction creates an element for a pose.
            m_Elements = DataUtility.ReestablishEnumeratedElements<ActorPose, ActorPoseResource>(
                m_Elements,
                enumSelector: resource => resource.Pose,
                builderFunction: pose => new ActorPoseResource(pose)
                ).ToList();
        }
    }
}
