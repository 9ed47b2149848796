/*
 * Drives the emission glow of a character's sprite and its child sprites from color data looked up
 * by name. The color is applied permanently, for a fixed time, or as a blink. TrySetEmissionColor
 * is the entry point: it weighs the incoming color's priority and type against the one held in
 * m_dataColor, restarts the running timer when the same color arrives again, and otherwise stops
 * both coroutines before starting the new one. Each timed coroutine ends by clearing the emission
 * and forgetting the held color, so a later request of any priority is then accepted.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class CharacterEmissionRenderer : XBehaviour
    {
        public Character Owner;
        public SpriteRenderer Renderer;
        public SpriteRenderer[] ChildrenRenderers;

        private ColorData m_dataColor;
        private Coroutine m_coroutineDuration;
        private Coroutine m_coroutineRepeative;

        /// <summary>
        /// A request is dropped when the held color has a strictly higher priority, or when the
        /// held color's type is not Emission; an equal priority goes on to replace or refresh. For
        /// example, held priority 3 against new priority 3 proceeds, while held 4 against new 2
        /// returns.
        /// </summary>
        public void TrySetEmissionColor(ColorNames newColorName)
        {
            if (newColorName == ColorNames.None)
            {
                return;
            }

            ColorData newColorData = JsonDataManager.FindColorDataClone(newColorName);

            if (m_dataColor != null)
            {
                if (m_dataColor.Priority > newColorData.Priority)
                {
                    return;
                }

                if (m_dataColor.Type != ColorTypes.Emission)
                {
                    return;
                }

                // The same name only restarts its timer instead of replacing the data, so a
                // repeated request extends a Duration color rather than stacking coroutines.
                if (m_dataColor.Name == newColorName)
                {
                    OverlapEmissionColor();
                    return;
                }
            }

            // Both coroutines are stopped before the swap, because either may still be running for
            // the old color and would later clear the new one.
            StopEmissionDuration();
            StopEmissionRepetitive();

            m_dataColor = newColorData;

            StartEmissionColor();
        }

        /// <summary>
        /// Writes fully clear emission to every renderer and drops the held data, which lets the
        /// next TrySetEmissionColor skip the priority checks.
        /// </summary>
        public void ResetEmissionColor()
        {
            SetEmissionColor(Color.clear);
            m_dataColor = null;
        }

        private void OverlapEmissionColor()
        {
            if (m_dataColor != null)
            {
                switch (m_dataColor.Times)
                {
                    case ColorTimes.Duration:
                        StopEmissionDuration();
                        StartEmissionDuration();
                        break;

                    case ColorTimes.Repetitive:
                        StopEmissionRepetitive();
                        StartEmissionRepetitive();
                        break;
                }
            }
        }

        private void StartEmissionColor()
        {
            if (m_dataColor != null)
            {
                switch (m_dataColor.Times)
                {
                    case ColorTimes.Duration:
                        StartEmissionDuration();
                        return;

                    case ColorTimes.Repetitive:
                        StartEmissionRepetitive();
                        return;

                    // Permanental colors are written once with no coroutine and stay until
                    // ResetEmissionColor or a replacing color.
                    case ColorTimes.Permanental:
                        // Multiplying by Intensity scales all four channels; for example, color
                        // (1, 0.5, 0, 1) with intensity 2 gives (2, 1, 0, 2).
                        Color color = m_dataColor.Color * m_dataColor.Intensity;
                        SetEmissionColor(color);
                        break;
                }
            }
        }

        /// <summary> 이미터션, 지속시간 </summary>
        public void StartEmissionDuration()
        {
            // Reads m_dataColor directly, so a color must already be held; the handle is kept so
            // that StopEmissionDuration can cancel it.
            Color color = m_dataColor.Color * m_dataColor.Intensity;
            m_coroutineDuration = StartCoroutine(ProcessDuration(m_dataColor.Duration, color));
        }

        /// <summary> 이미터션, 반복 </summary>
        public void StartEmissionRepetitive()
        {
            Color color = m_dataColor.Color * m_dataColor.Intensity;
            m_coroutineRepeative = StartCoroutine(ProcessRepeative(m_dataColor.Duration, m_dataColor.Interval, color));
        }

        /// <summary> 이미터션, 지속시간 코루틴 중지 </summary>
        public void StopEmissionDuration()
        {
            if (m_coroutineDuration != null)
            {
                StopCoroutine(m_coroutineDuration);
                m_coroutineDuration = null;
            }
        }

        /// <summary> 이미터션, 반복 코루틴 중지 </summary>
        public void StopEmissionRepetitive()
        {
            if (m_coroutineRepeative != null)
            {
                StopCoroutine(m_coroutineRepeative);
                m_coroutineRepeative = null;
            }
        }

        protected void SetEmissionColor(Color color)
        {
            SetRendererMaterialColor(color);
            SetRenderersMaterialColor(color);
        }

        protected void SetRendererMaterialColor(Color color)
        {
            if (Renderer != null)
            {
                Renderer.material.SetColor("_EmissionColor", color);
            }
        }

        protected void SetRenderersMaterialColor(Color color)
        {
            if (ChildrenRenderers != null)
            {
                for (int i = 0; i < ChildrenRenderers.Length; i++)
                {
                    ChildrenRenderers[i].material.SetColor("_EmissionColor", color);
                }
            }
        }

        protected IEnumerator ProcessDuration(float duration, Color color)
        {
            SetEmissionColor(color);

            yield return new WaitForSeconds(duration);

            ResetEmissionColor();
            m_coroutineDuration = null;
        }

        /// <summary>
        /// Waits one interval before the first write, then alternates clear and color, starting
        /// with clear because isSet begins false. With duration 1 and interval 0.25 it writes
        /// clear, color, clear, color at 0.25 s steps, and then resets.
        /// </summary>
        protected IEnumerator ProcessRepeative(float duration, float interval, Color color)
        {
            var intervalSeconds = new WaitForSeconds(interval);

            float elapsedTime = 0.0f;
            bool isSet = false;

            while (elapsedTime < duration)
            {
                yield return intervalSeconds;

                if (isSet)
                {
                    SetEmissionColor(color);
                }
                else
                {
                    SetEmissionColor(Color.clear);
                }

                elapsedTime += interval;
                isSet = !isSet;
            }

            ResetEmissionColor();
            m_coroutineRepeative = null;
        }
    }
}
