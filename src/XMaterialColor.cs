/*
 * Serializable pair of a color and an intensity that can be written to a sprite's material as the
 * emission color, scaled or unscaled, or as the blend color.
 */
using System;

using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class XMaterialColor
    {
        public Color MaterialColor;
        public float Intensity;

        public XMaterialColor()
        {
            MaterialColor = Color.clear;
            Intensity = 0.0f;
        }

        public XMaterialColor(Color color, float intensity)
        {
            MaterialColor = color;
            Intensity = intensity;
        }

        public void Setup(Color color, float intensity)
        {
            MaterialColor = color;
            Intensity = intensity;
        }

        public void Setup(XMaterialColor materialColor)
        {
            MaterialColor = materialColor.MaterialColor;
            Intensity = materialColor.Intensity;
        }

        /// <summary>
        /// Intensity multiplies every channel including alpha, so the default intensity 0 writes
        /// fully transparent black when useIntensity is true. The ref parameter is only read, never
        /// reassigned.
        /// </summary>
        public void SetEmissionColor(ref SpriteRenderer spriteRenderer, bool useIntensity = true)
        {
            if (useIntensity)
            {
                spriteRenderer.material.SetColor("_EmissionColor", MaterialColor * Intensity);
            }
            else
            {
                spriteRenderer.material.SetColor("_EmissionColor", MaterialColor);
            }
        }

        public void SetBlendColor(ref SpriteRenderer spriteRenderer)
        {
            spriteRenderer.material.SetColor("_Blend", MaterialColor);
        }

        public Color GetEmissionColor()
        {
            return MaterialColor * Intensity;
        }
    }
}
