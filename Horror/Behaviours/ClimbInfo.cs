/*
 * Pairs a raycast hit with whether the hit surface can be climbed; both are set only by the
 * constructor.
 */
using UnityEngine;

namespace Horror.Behaviours
{
	public struct ClimbInfo
	{
		public ClimbInfo(RaycastHit hit, bool climbable)
		{
			Hit = hit;
			IsClimbable = climbable;
		}

		public bool IsClimbable { get; private set; }
		public RaycastHit Hit { get; private set; }
	}
}
