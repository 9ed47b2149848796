/*
 * Wraps a UI Image so callers can change its sprite, color, size and fill, run DOTween fades and
 * blinks, and toggle shader keywords, with most calls doing nothing, or returning null, when the
 * Image field is unassigned. OnInit replaces the image's material with a copy, and the shader
 * methods later write keywords and colors into that copy, so they must run after OnInit. Blink
 * state lives in one tweener field that StartBlink and StopBlink share.
 */
using System;
using DG.Tweening;
using ObmeRix;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    [RequireComponent(typeof(Image))]
    public class UCBaseImage : XBehaviour
    {
        /// <summary>
        /// RequireComponent only ensures an Image component exists on the object, while this field
        /// is assigned separately and can still be null, hence the null checks.
        /// </summary>
        public Image Image;

        /// <summary>
        /// Holds the running blink; a non-null value means a blink is active and blocks new ones.
        /// </summary>
        Tweener m_blinkTweener;

        //--------------------------------------------------------------------------------------------
        protected override void OnInit()
        {
            base.OnInit();

            // 인스펙터에서 실수로 생기는 예외 방지
            if (Image != null)
            {
                // Copying the material gives this image its own instance, so the keyword and color
                // changes below affect only this image instead of every graphic sharing the
                // original material.
                Material material = UnityEngine.Object.Instantiate(Image.material);
                Image.material = material;
            }
        }

        public void SetSprite(Sprite sprite)
        {
            // A null sprite is ignored, so the previous sprite stays visible.
            if (Image != null && sprite != null)
            {
                Image.sprite = sprite;
            }
        }

        public void SetGearIcon(GearNames gearName)
        {
            if (Image != null)
            {
                Image.SetGearIcon(gearName);
            }
        }

        public void SetCurrencyIcon(CurrencyNames currencyName)
        {
            if (Image != null)
            {
                Image.SetCurrencyIcon(currencyName);
            }
        }

        public void SetPixelCurrencyIcon(CurrencyNames currencyName)
        {
            if (Image != null)
            {
                Image.SetPixelCurrencyIcon(currencyName);
            }
        }

        public void SetGradeBackground(Grades grade)
        {
            if (Image != null)
            {
                Image.SetGradeBackground(grade);
            }
        }

        public void SetGradeInline(Grades grade)
        {
            if (Image != null)
            {
                Image.SetGradeInline(grade);
            }
        }

        public void SetGradeOutline(Grades grade)
        {
            if (Image != null)
            {
                Image.SetGradeOutline(grade);
            }
        }

        public void LoadAndSetSprite(string format, string value)
        {
            if (Image != null)
            {
                Image.LoadAndSetSprite(format, value);
            }
        }

        public void LoadAndSetSprite(string format, string[] value)
        {
            if (Image != null)
            {
                Image.LoadAndSetSprite(format, value);
            }
        }

        public void SetNativeSize()
        {
            if (Image != null)
            {
                Image.SetNativeSize();
            }
        }

        public void SetEnabled(bool enabled)
        {
            if (Image != null)
            {
                Image.enabled = enabled;
            }
        }

        public void SetColor(Color color)
        {
            if (Image != null)
            {
                Image.color = color;
            }
        }

        public void SetAlpha(float alpha)
        {
            if (Image != null)
            {
                Color color = Image.color;
                // Only alpha changes; for example color (1, 0.5, 0, 1) with alpha 0.3 becomes (1,
                // 0.5, 0, 0.3).
                Image.color = new Color(color.r, color.g, color.b, alpha);
            }
        }

        public void SetSize(Vector2 size)
        {
            if (Image != null)
            {
                Image.rectTransform.sizeDelta = size;
            }
        }

        public void SetWidth(float width)
        {
            if (Image != null)
            {
                // Keeps the current height; only the x of sizeDelta is replaced.
                Image.rectTransform.sizeDelta = new Vector2(width, Image.rectTransform.sizeDelta.y);
            }
        }

        public void SetHeight(float height)
        {
            if (Image != null)
            {
                // Keeps the current width; only the y of sizeDelta is replaced.
                Image.rectTransform.sizeDelta = new Vector2(Image.rectTransform.sizeDelta.x, height);
            }
        }

        public void SetFillAmount(float fillAmount)
        {
            if (Image != null)
            {
                Image.fillAmount = fillAmount;
            }
        }

        public void SetGradeIconFrame(Grades grade)
        {
            if (Image != null)
            {
                Image.SetGradeIconFrame(grade);
            }
        }

        // Tween
        public Tweener FadeIn(float duration)
        {
            if (Image != null)
            {
                // Fades use linear easing and return the tweener so callers can chain or kill it;
                // without an Image callers get null and must check for it.
                return Image.FadeIn(duration, Ease.Linear);
            }
            return null;
        }

        public Tweener FadeIn(float duration, float delay)
        {
            if (Image != null)
            {
                return Image.FadeIn(duration, delay, Ease.Linear);
            }
            return null;
        }

        public Tweener FadeOut(float duration)
        {
            if (Image != null)
            {
                return Image.FadeOut(duration, Ease.Linear);
            }
            return null;
        }

        public Tweener FadeOut(float duration, float delay)
        {
            if (Image != null)
            {
                return Image.FadeOut(duration, delay, Ease.Linear);
            }
            return null;
        }

        public Tweener FadeInOutWithLoop(float duration)
        {
            if (Image != null)
            {
                // Uses two loops by default; the other overload takes the count from the caller.
                return Image.FadeInOutWithLoop(duration, 2);
            }
            return null;
        }

        public Tweener FadeInOutWithLoop(float duration, int loopCount)
        {
            if (Image != null)
            {
                return Image.FadeInOutWithLoop(duration, loopCount);
            }
            return null;
        }

        public Tweener[] FadeInOutWithPingPong(float duration)
        {
            if (Image != null)
            {
                // Returns an array of tweeners, or null without an Image, so callers must check
                // before indexing.
                return Image.FadeInOutWithPingPong(duration);
            }
            return null;
        }

        public Tweener[] FadeInOutWithPingPong(float duration, float delay)
        {
            if (Image != null)
            {
                return Image.FadeInOutWithPingPong(duration, delay);
            }
            return null;
        }

        public void StartBlink(float duration, int loopCount)
        {
            // Leaves the image fully opaque once the blink finishes.
            StartBlink(duration, loopCount, 1.0f);
        }

        public void StartBlink(float duration, int loopCount, float completedAlpha)
        {
            // Only one blink runs at a time: while m_blinkTweener is set further calls return at
            // once, and the field is cleared only by StopBlink, not when the tween ends on its
            // own.
            if (Image == null || m_blinkTweener != null)
                return;

            m_blinkTweener = Image.FadeInOutWithLoop(duration, loopCount);
            // When the loops finish, alpha is set to completedAlpha whatever value the last fade
            // reached; for example a completedAlpha of 0 leaves the image hidden.
            m_blinkTweener.onComplete = () =>
            {
                Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, completedAlpha);
            };
        }

        public void StopBlink()
        {
            if (m_blinkTweener != null)
            {
                // Kill(true) completes the tween before killing it, so the completion callback
                // runs and applies the completed alpha; clearing the field afterwards lets
                // StartBlink run again.
                m_blinkTweener.Kill(true);
                m_blinkTweener = null;
            }
        }

        // ShaderController
        public void EnableGlow()
        {
            if (Image != null)
            {
                // Keywords are toggled on the per-instance material copied in OnInit, so only this
                // image's shader changes.
                Image.material.EnableKeyword("GLOW_ON");
            }
        }

        public void DisableGlow()
        {
            if (Image != null)
            {
                Image.material.DisableKeyword("GLOW_ON");
            }
        }

        public void EnableHitEffect()
        {
            if (Image != null)
            {
                Image.material.EnableKeyword("HITEFFECT_ON");
            }
        }

        public void DisableHitEffect()
        {
            if (Image != null)
            {
                Image.material.DisableKeyword("HITEFFECT_ON");
            }
        }

        public void SetHitEffectColor(Color color)
        {
            if (Image != null)
            {
                // Writes the color into this image's material copy, so other images keep their own
                // hit color.
                Image.material.SetColor("_HitEffectColor", color);
            }
        }

        public void StartHitEffect(float duration)
        {
            EnableHitEffect();
            // Enables the keyword, then hands duration and DisableHitEffect to CoroutineNextTimer
            // to switch it off.
            CoroutineNextTimer(duration, DisableHitEffect);
        }

        public void EnableGreyScale()
        {
            if (Image != null)
            {
                Image.material.EnableKeyword("GREYSCALE_ON");
            }
        }

        public void DisableGreyScale()
        {
            if (Image != null)
            {
                Image.material.DisableKeyword("GREYSCALE_ON");
            }
        }

        public void EnableOutline()
        {
            if (Image != null)
            {
                Image.material.EnableKeyword("OUTBASE_ON");
            }
        }

        public void DisableOutline()
        {
            if (Image != null)
            {
                Image.material.DisableKeyword("OUTBASE_ON");
            }
        }

        public void SetOutlineColor(Color color)
        {
            if (Image != null)
            {
                // Like SetHitEffectColor, this writes only to this image's own material.
                Image.material.SetColor("_OutlineColor", color);
            }
        }
    }
}
