/*
 * Base for UI drawers bound to an ActorMotor.
 */
using Horror.Actors;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
    [Serializable]
    public abstract class ActorDrawer : Drawer<ActorMotor>
    {
        protected static void SetImageSprite(Image image, Sprite sprite)
        {
            var origColor = image.color;
            // Alpha 0 hides the image when there is no sprite instead of leaving a plain colored
            // rectangle; the RGB values are kept.
            origColor.a = sprite == null ? 0f : 1f;

            image.color = origColor;
            image.sprite = sprite;
        }
    }
}
