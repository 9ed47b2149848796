/*
 * Wraps the first SpriteRenderer found on this object or its children and offers setters for
 * color, alpha, sprite, sorting and shader effects; each setter does nothing when no renderer was
 * found. Effects work through the renderer's own material instance: keywords switch features on
 * and off, and properties set blend and outline colors. Timed effects run as coroutines held in
 * slots: m_hitCoroutine for hit blends and hit effects, and m_fadeCoroutine for the hit-effect
 * fade-in. A request is ignored while its slot is busy. Alpha fades use a DOTween tweener instead.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class XSpriteRenderer : XBehaviour
    {
        protected SpriteRenderer spriteRenderer;

        /// <summary>
        /// Hit blending runs only when this is on; the two blend colors default to white with zero
        /// alpha.
        /// </summary>
        [SerializeField]
        protected bool m_useBlendColor = false;

        [SerializeField]
        protected float m_durationAttackReady = 0.1f;

        [SerializeField]
        protected float m_durationDamage = 0.05f;

        [SerializeField]
        protected Color m_blendColorAttackReady = new Color(1f, 1f, 1f, 0f);

        [SerializeField]
        protected Color m_blendColorDamage = new Color(1f, 1f, 1f, 0f);

        public GameSortingLayers CustomSortingLayer;

        protected bool m_isDisabled = false;

        protected Coroutine m_hitCoroutine;
        protected Coroutine m_fadeCoroutine;
        protected Tweener m_fadeTweener;

        protected override void OnInit()
        {
            base.OnInit();

            // Taken from this object or its children; every method below checks it for null, so
            // calls made while it is unset are ignored.
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        public virtual void SetEnabled(bool enabled)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = enabled;
            }
        }

        public void ResetColor()
        {
            SetColor(Color.white);
        }

        public void SetColor(Color color)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.color = color;
            }
        }

        public void SetAlpha(float alpha)
        {
            if (spriteRenderer != null)
            {
                Color color = spriteRenderer.color;
                spriteRenderer.color = new Color(color.r, color.g, color.b, alpha);
            }
        }

        public void SetSprite(Sprite sprite)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = sprite;
            }
        }

        /// <summary>
        /// The enum member's name is used as the sorting layer name, so each member needs a sorting
        /// layer of exactly that name.
        /// </summary>
        public virtual void RefreshSortingLayer(GameSortingLayers sortingLayer)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingLayerName = sortingLayer.ToString();
            }
        }

        public virtual void SetSortingLayer(string customSortingLayerName)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingLayerName = customSortingLayerName;
            }
        }

        public virtual void SetSortingOrder(int sortingOrder)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingOrder = sortingOrder;
            }
        }

        /// <summary>
        /// The tweener is kept so StopFadeOut can kill it, and it is cleared on completion so a
        /// finished fade is not killed again. Starting a new fade replaces the stored tweener.
        /// </summary>
        public void FadeIn(float duration)
        {
            if (spriteRenderer != null)
            {
                m_fadeTweener = TweenEx.FadeIn(spriteRenderer, duration, Ease.Linear);
                m_fadeTweener.onComplete += delegate
                {
                    m_fadeTweener = null;
                };
            }
        }

        public void FadeOut(float duration)
        {
            if (spriteRenderer != null)
            {
                m_fadeTweener = TweenEx.FadeOut(spriteRenderer, duration, Ease.Linear);
                m_fadeTweener.onComplete += delegate
                {
                    m_fadeTweener = null;
                };
            }
        }

        public void FadeOut(float duration, float delay)
        {
            if (spriteRenderer != null)
            {
                m_fadeTweener = TweenEx.FadeOut(spriteRenderer, duration, delay, Ease.Linear);
                m_fadeTweener.onComplete += delegate
                {
                    m_fadeTweener = null;
                };
            }
        }

        public void StopFadeOut()
        {
            if (m_fadeTweener != null)
            {
                m_fadeTweener.Kill();
                m_fadeTweener = null;
            }
        }

        /// <summary>
        /// Hides the sprite at once and schedules SetAlpha(1) after duration through
        /// CoroutineNextTimer.
        /// </summary>
        public void Blink(float duration)
        {
            SetAlpha(0f);

            CoroutineNextTimer(duration, delegate
            {
                SetAlpha(1f);
            });
        }

        public void Blink(float duration, float interval)
        {
            // StartCoroutine needs an active object, hence the check. This blink has no slot, so
            // repeated calls run side by side and OnDisabled does not track them.
            if (ActiveInHierarchy)
            {
                StartCoroutine(ProcessBlink(duration, interval));
            }
        }

        /// <summary>
        /// The first toggle keeps the sprite hidden, so it stays hidden for two intervals before it
        /// shows. With duration 1 and interval 0.25, alpha is 0 until 0.5 seconds, 1 until 0.75, 0
        /// until 1.0, and then 1. The loop ends when elapsed time reaches duration, and the sprite
        /// is left visible. Interval must be positive for elapsed time to reach duration.
        /// </summary>
        private IEnumerator ProcessBlink(float duration, float interval)
        {
            bool isHide = false;
            SetAlpha(0f);

            float elapsedTime = 0f;

            WaitForSeconds wait = new WaitForSeconds(interval);

            while (duration > elapsedTime)
            {
                yield return wait;

                isHide = !isHide;
                elapsedTime += interval;

                if (isHide)
                {
                    SetAlpha(0f);
                }
                else
                {
                    SetAlpha(1f);
                }
            }

            SetAlpha(1f);
        }

        public void StartBlendDamage()
        {
            if (!ActiveInHierarchy)
            {
                return;
            }

            // A busy slot makes the request a no-op rather than a restart, so the first blend or
            // hit effect runs to its end.
            if (m_useBlendColor && m_hitCoroutine == null)
            {
                m_hitCoroutine = StartCoroutine(
                    ProcessHitBlend(m_durationDamage, m_blendColorDamage));
            }
        }

        public void StartBlendAttackReady()
        {
            if (!ActiveInHierarchy)
            {
                return;
            }

            if (m_useBlendColor && m_hitCoroutine == null)
            {
                m_hitCoroutine = StartCoroutine(
                    ProcessHitBlend(m_durationAttackReady, m_blendColorAttackReady));
            }
        }

        /// <summary>
        /// Sets the blend color for duration seconds, then clears it and frees the shared slot.
        /// </summary>
        private IEnumerator ProcessHitBlend(float duration, Color color)
        {
            EnableHitBlend(color);

            yield return new WaitForSeconds(duration);

            DisableHitBlend();

            m_hitCoroutine = null;
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            // Deactivation stops running coroutines, so free their slots and undo the hit's effect.
            m_fadeCoroutine = null;
            if (m_hitCoroutine != null)
            {
                m_hitCoroutine = null;
                DisableHitBlend();
                DisableHitEffect();
            }
        }

        /// <summary>
        /// Writing to material gives this renderer its own material copy, so the change affects no
        /// other sprite; Color.clear in DisableHitBlend is transparent black.
        /// </summary>
        public void EnableHitBlend(Color color)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.SetColor("_Blend", color);
            }
        }

        public void DisableHitBlend()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.SetColor("_Blend", Color.clear);
            }
        }

        public void EnableGlow()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.EnableKeyword("GLOW_ON");
            }
        }

        public void DisableGlow()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.DisableKeyword("GLOW_ON");
            }
        }

        public void EnableHitEffect()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.EnableKeyword("HITEFFECT_ON");
            }
        }

        public void DisableHitEffect()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.DisableKeyword("HITEFFECT_ON");
            }
        }

        public void SetHitEffectBlend(float blend)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.SetFloat("_HitEffectBlend", blend);
            }
        }

        public void SetHitEffectColor(Color color)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.SetColor("_HitEffectColor", color);
            }
        }

        public void StartHitEffect(float duration)
        {
            if (!ActiveInHierarchy)
            {
                return;
            }

            // Shares m_hitCoroutine with the blend processes, so a running hit blend blocks a hit
            // effect, and a running hit effect blocks a hit blend.
            if (m_hitCoroutine == null)
            {
                m_hitCoroutine = StartCoroutine(ProcessHitEffect(duration));
            }
        }

        public void FadeInHitEffect(float duration)
        {
            if (!ActiveInHierarchy)
            {
                return;
            }

            if (m_fadeCoroutine == null)
            {
                m_fadeCoroutine = StartCoroutine(ProcessFadeInHitEffect(duration));
            }
        }

        private IEnumerator ProcessHitEffect(float duration)
        {
            EnableHitEffect();

            yield return new WaitForSeconds(duration);

            DisableHitEffect();

            m_hitCoroutine = null;
        }

        /// <summary>
        /// Waits for the end of each frame before advancing, so the first blend value is set one
        /// frame after the call. The blend rises linearly: with duration 0.5, after 0.1 seconds it
        /// is 0.2. The final call pins it at 1 and frees the slot.
        /// </summary>
        private IEnumerator ProcessFadeInHitEffect(float duration)
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            float elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                yield return wait;
                elapsedTime += Time.deltaTime;
                SetHitEffectBlend(Mathf.Clamp01(elapsedTime / duration));
            }

            SetHitEffectBlend(1f);

            m_fadeCoroutine = null;
        }

        /// <summary>
        /// Toggles a shader keyword on this renderer's material copy; unlike the hit effect,
        /// OnDisabled leaves this keyword, glow and outline as they are.
        /// </summary>
        public void EnableGreyScale()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.EnableKeyword("GREYSCALE_ON");
            }
        }

        public void DisableGreyScale()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.DisableKeyword("GREYSCALE_ON");
            }
        }

        public void EnableOutline()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.EnableKeyword("OUTBASE_ON");
            }
        }

        public void DisableOutline()
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.DisableKeyword("OUTBASE_ON");
            }
        }

        public void SetOutlineColor(Color color)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.material.SetColor("_OutlineColor", color);
            }
        }
    }
}
