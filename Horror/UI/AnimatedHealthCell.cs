/*
 * A health cell that shows its on or off state through the Animator's cell_active bool.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	[RequireComponent(typeof(Animator))]
	public class AnimatedHealthCell : CellHealthBase
	{
		private Animator m_Animator;



		public Animator Animator => this.ResolveComponent(ref m_Animator);



		public override void SetState(bool active)
		{
			Animator.SetBool("cell_active", active);
		}
	}
}
