/*
 * Tints a character's sprite and its child sprites by writing one colour into each material's
 * "_BlendColor" property, using colour entries looked up by name. TrySetBlendColor decides whether
 * a requested colour replaces the current entry, refreshes it, or is ignored. StartBlendColorTimer
 * then picks a one-shot timed tint, a blinking tint or a permanent tint from the entry's Times
 * field. The timed and blinking modes run as coroutines whose handles are kept so a later request
 * can stop them first. Both end through ResetBlendColor, which clears the tint and forgets the
 * stored entry.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public class CharacterBlendRenderer : XBehaviour {
        #region Fields

        public Character Owner;
        public SpriteRenderer Renderer;
        public SpriteRenderer[] ChildrenRenderers;
        /// <summary>
        /// Entry currently applied. Null means no blend is active, so the next request registers
        /// without any priority check.
        /// </summary>
        private ColorData m_dataColor;

        private Coroutine m_coroutineDuration;
        private Coroutine m_coroutineRepeative;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Equal priorities pass the first check, so a new colour of the same priority can replace
        /// a Blend-type one. If the lookup returns null, the else branch stores null and
        /// StartBlendColorTimer then does nothing.
        /// </summary>
        public void TrySetBlendColor(ColorNames newColorName) {
            if (newColorName == ColorNames.None) {
                return;
            }

            ColorData newDataColor = JsonDataManager.FindColorDataClone(newColorName);

            if (m_dataColor != null && newDataColor != null) {
                // 기존 블렌드 색상의 우선순위가 더 높으면 무시
                if (m_dataColor.Priority > newDataColor.Priority) {
                    return;
                }

                // 기존 색상이 블렌드 타입이 아니면 덮어쓰기 무시
                if (m_dataColor.Type != ColorTypes.Blend) {
                    return;
                }

                // 새로운 블렌드 색상 등록
                if (m_dataColor.Name != newColorName) {
                    // Both coroutines are stopped before switching, so the old entry's timer
                    // cannot later call ResetBlendColor and wipe the new colour.
                    StopBlendDuration();
                    StopBlendRepetitive();
                    m_dataColor = newDataColor;
                    StartBlendColorTimer();
                    return;
                }

                // Same name as the current entry: its timer restarts instead of a second coroutine
                // being stacked on top.
                OverlapBlendColor();
            } else {
                // 새로운 블렌드 색상 등록
                m_dataColor = newDataColor;
                StartBlendColorTimer();
            }
        }

        public void ResetBlendColor() {
            SetBlendColor(Color.clear);
            m_dataColor = null;
        }

        /// <summary>
        /// Permanental entries fall through the switch untouched, since their colour is already
        /// applied and has no timer to restart.
        /// </summary>
        private void OverlapBlendColor() {
            if (m_dataColor != null) {
                switch (m_dataColor.Times) {
                    case ColorTimes.Duration:
                        StopBlendDuration();
                        StartBlendDuration();
                        break;

                    case ColorTimes.Repetitive:
                        StopBlendRepetitive();
                        StartBlendRepetitive();
                        break;
                }
            }
        }

        private void StartBlendColorTimer() {
            if (m_dataColor != null) {
                switch (m_dataColor.Times) {
                    case ColorTimes.Duration:
                        StartBlendDuration();
                        break;

                    case ColorTimes.Repetitive:
                        StartBlendRepetitive();
                        break;

                    case ColorTimes.Permanental:
                        SetBlendColor(m_dataColor.Color);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads m_dataColor without a null check, so callers must have set it first. It does not
        /// stop a running duration coroutine, which is why callers call StopBlendDuration
        /// beforehand.
        /// </summary>
        public void StartBlendDuration() {
            m_coroutineDuration = StartCoroutine(ProcessDuration(m_dataColor.Duration, m_dataColor.Color));
        }

        public void StartBlendRepetitive() {
            m_coroutineRepeative = StartCoroutine(ProcessRepeative(m_dataColor.Duration, m_dataColor.Interval, m_dataColor.Color));
        }

        public void StopBlendDuration() {
            if (m_coroutineDuration != null) {
                StopCoroutine(m_coroutineDuration);
                m_coroutineDuration = null;
            }
        }

        public void StopBlendRepetitive() {
            if (m_coroutineRepeative != null) {
                StopCoroutine(m_coroutineRepeative);
                m_coroutineRepeative = null;
            }
        }

        protected void SetBlendColor(Color color) {
            SetRendererMaterialColor(color);
            SetRenderersMaterialColor(color);
        }

        protected void SetRendererMaterialColor(Color color) {
            if (Renderer != null) {
                // Unity's Renderer.material returns this renderer's own material instance, so the
                // colour changes only this sprite, not others sharing the same material asset.
                Renderer.material.SetColor("_BlendColor", color);
            }
        }

        protected void SetRenderersMaterialColor(Color color) {
            if (ChildrenRenderers != null) {
                for (int i = 0; i < ChildrenRenderers.Length; i++) {
                    // Every element is dereferenced, so the array must hold no null entries.
                    ChildrenRenderers[i].material.SetColor("_BlendColor", color);
                }
            }
        }

        #region Coroutine...

        protected IEnumerator ProcessDuration(float duration, Color color) {
            SetBlendColor(color);
            yield return new WaitForSeconds(duration);
            ResetBlendColor();
            // Clearing the handle once the timer finishes lets StopBlendDuration treat a completed
            // timer as absent.
            m_coroutineDuration = null;
        }

        /// <summary>
        /// Blinks the colour. After an initial wait, each interval toggles between clear and the
        /// colour, starting with clear. For duration 1 and interval 0.25, the changes fall at 0.5,
        /// 0.75, 1.0 and 1.25 seconds (clear, colour, clear, colour). elapsedTime then reaches 1,
        /// the loop ends, and ResetBlendColor clears the tint.
        /// </summary>
        protected IEnumerator ProcessRepeative(float duration, float interval, Color color) {
            yield return new WaitForSeconds(interval);

            float elapsedTime = 0f;
            bool isSet = false;

            while (elapsedTime < duration) {
                yield return new WaitForSeconds(interval);

                if (isSet) {
                    SetBlendColor(color);
                } else {
                    SetBlendColor(Color.clear);
                }

                elapsedTime += interval;
                isSet = !isSet;
            }

            ResetBlendColor();
            m_coroutineRepeative = null;
        }

        #endregion Coroutine...

        #endregion Methods
    }
}
