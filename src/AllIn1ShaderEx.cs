/*
 * Extension methods on UI Image that turn the shader keywords GLOW_ON, HITEFFECT_ON and
 * GREYSCALE_ON on or off in matched pairs; repeating a call leaves the keyword in the same state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix
{
    public static class AllIn1ShaderEx
    {
        public static void EnableGlow(this Image image)
        {
            // Graphic.material returns the assigned or default material, not a copy for this
            // Image, so every Image sharing that material shows the change.
            image.material.EnableKeyword("GLOW_ON");
        }

        public static void DisableGlow(this Image image)
        {
            image.material.DisableKeyword("GLOW_ON");
        }

        public static void EnableHitEffect(this Image image)
        {
            image.material.EnableKeyword("HITEFFECT_ON");
        }

        public static void DisableHitEffect(this Image image)
        {
            image.material.DisableKeyword("HITEFFECT_ON");
        }

        public static void EnableGreyScale(this Image image)
        {
            image.material.EnableKeyword("GREYSCALE_ON");
        }

        public static void DisableGreyScale(this Image image)
        {
            image.material.DisableKeyword("GREYSCALE_ON");
        }
    }
}
