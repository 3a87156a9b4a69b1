/*
 * Base for movers that holds a kinematic flag, a speed and the desired motion vector. Subclasses
 * read Motion, publish their result through Velocity and react to changes in OnMotionChanged. Move
 * and Stop both go through the Motion setter, so the hook fires on every assignment, even one that
 * repeats the same value.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public abstract class MovementBehaviour : MonoBehaviour, IMovementBehaviour
    {
        public static readonly Vector3 ZeroMotion = Vector3.zero;

        [SerializeField]
        private bool m_IsKinematic = false;

        [SerializeField]
        [Range(0.001f, 100.0f)]
        private float m_Speed = 1.0f;

        private Vector3 m_Motion = ZeroMotion;

        public bool IsKinematic
        {
            get => m_IsKinematic;
            set => m_IsKinematic = value;
        }

        public float Speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public Vector3 Motion 
        { 
            get => m_Motion;
            set
            {
                m_Motion = value;
                OnMotionChanged(m_Motion);
            }
        }
        /// <summary>
        /// Written by subclasses; nothing here computes it.
        /// </summary>
        public Vector3 Velocity { get; set; }

        /// <summary>
        /// Exact comparison, so any tiny nonzero component counts as moving.
        /// </summary>
        public bool IsMoving => Motion.Equals(ZeroMotion) == false;


        /// <summary>
        /// Subclasses decide how an added force enters their velocity.
        /// </summary>
        public abstract void AddForce(Vector3 motion);

        public virtual void Move(Vector3 motion)
        {
            Motion = motion;
        }

        public virtual void Stop()
        {
            Motion = ZeroMotion;
        }

        protected virtual void OnMotionChanged(Vector3 motion)
        {

        }
    }
}
