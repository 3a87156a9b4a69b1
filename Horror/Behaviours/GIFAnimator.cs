/*
 * Cycles a SpriteRenderer through sprites, advancing one frame after the counter reaches frequence
 * seconds. Past the last sprite it wraps to the first.
 */
using System;
using UnityEngine;

using static Horror.Behaviours.ComponentResolveExtensions;


namespace Horror.Behaviours
{
    [Serializable, RequireComponent(typeof(SpriteRenderer))]
    public sealed class GIFAnimator : MonoBehaviour
    {
        [SerializeField]
        public Sprite[] sprites;

        [SerializeField]
        public float frequence = 0.0f;

        private SpriteRenderer m_SpriteRenderer;

        private int m_SpriteIndex = 0;

        private float m_Counter = 0.0f;

        public SpriteRenderer SpriteRenderer => ResolveComponent(this, ref m_SpriteRenderer);
        public int SpriteIndex { get => m_SpriteIndex; set => m_SpriteIndex = NormalizeSpriteIndex(value); }

        private void Update()
        {
            CounterUpdate();
        }

        private void CounterUpdate()
        {
            // The frame that finds the limit reached only resets and advances, so each step takes
            // the time to reach frequence plus one frame; with frequence 0 the sprite changes
            // every frame.
            if (m_Counter < frequence)
            {
                m_Counter += Time.deltaTime;
            }
            else
            {
                m_Counter = 0.0f;
                NextSprite();
            }
        }

        /// <summary>
        /// Any out-of-range value wraps to 0 rather than taking a modulo; with 4 sprites, index 3
        /// plus 1 gives 4, which becomes 0.
        /// </summary>
        private int NormalizeSpriteIndex(int value) => value < 0 || value >= sprites.Length ? 0 : value;

        private void NextSprite()
        {
            // Goes through the property so the setter wraps the index.
            SpriteIndex++;
            SpriteRenderer.sprite = sprites[SpriteIndex];
        }

    }
}
