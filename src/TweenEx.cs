/*
 * Extension helpers built on DOTween that fade the alpha of UI and sprite components and play
 * punch (shake) tweens on scale or position. Each fade writes into the alpha of a colour captured
 * at call time, or into a CanvasGroup's alpha, through DOTween.To. Each fade is tagged with the
 * component's instance ID, so one ID groups every fade started on the same component. The punch
 * helpers take their strength, length and vibrato from private preset fields. The "Rewind"
 * variants write a caller-supplied origin back when the punch completes, so an interrupted or
 * drifting punch still ends at a known value.
 */
namespace ObmeRix
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public static class TweenEx
    {
        /// <summary>
        /// Preset for world-space position punches: a 0.1-unit shove along +x for 0.15 s with 10
        /// vibrations. Direction times Force gives the punch vector passed to DOTween.
        /// </summary>
        private static XPunch PunchPositionInfo1 = new XPunch { Direction = Vector2.right, Force = 0.1f, Duration = 0.15f, Vibrato = 10 };

        /// <summary>
        /// Same shape as the world preset but with Force 10, because a RectTransform's local
        /// position is in canvas units, where 0.1 would barely show.
        /// </summary>
        private static XPunch UIPunchPositionInfo1 = new XPunch { Direction = Vector2.right, Force = 10f, Duration = 0.15f, Vibrato = 10 };

        /// <summary>
        /// Short scale presets (0.15 s, 3 vibrations) that differ only in strength. Vector2.one *
        /// 0.1 becomes the punch (0.1, 0.1, 0) once DOTween widens it to a Vector3, so z scale is
        /// never punched.
        /// </summary>
        private static XPunch UIPunchScaleShortInfo1 = new XPunch { Direction = Vector2.one, Force = 0.1f, Duration = 0.15f, Vibrato = 3 };

        private static XPunch UIPunchScaleShortInfo2 = new XPunch { Direction = Vector2.one, Force = 0.3f, Duration = 0.15f, Vibrato = 3 };
        
        /// <summary>
        /// Longer scale presets (0.3 s): Info1 punches by 0.25 and Info2 by 0.5 on x and y.
        /// </summary>
        private static XPunch UIPunchScaleInfo1 = new XPunch { Direction = Vector2.one, Force = 0.25f, Duration = 0.3f, Vibrato = 3 };
        
        private static XPunch UIPunchScaleInfo2 = new XPunch { Direction = Vector2.one, Force = 0.5f, Duration = 0.3f, Vibrato = 3 };
        
        /// <summary>
        /// Returns the same value as GetInstanceID, so fades tagged through either call share one
        /// ID per component.
        /// </summary>
        public static int GetTweenID(this Behaviour target)
        {
            return target.GetInstanceID();
        }

        public static void DoKill(this CanvasGroup target)
        {
            target.DOKill();
        }

        public static void DoKill(this RectTransform target)
        {
            target.DOKill();
        }

        public static void DoKill(this Image target)
        {
            target.DOKill();
        }

        public static Tweener FadeIn(this CanvasGroup target, float duration = 0.5f, Ease easing = Ease.InSine)
        {
            // Alpha is forced to 0 before the tween is built, so the start value read on the next
            // line is always 0 and the group is hidden at once, even while a delay is pending.
            target.alpha = 0.0f;
            return DOTween.To(x => target.alpha = x, target.alpha, 1, duration).SetId(target.GetInstanceID()).SetEase(easing);
        }

        /// <summary>
        /// The delay is added after the base overload has already set alpha to 0, so the group
        /// stays invisible for the whole delay.
        /// </summary>
        public static Tweener FadeIn(this CanvasGroup target, float duration, float delay, Ease easing = Ease.InSine)
        {
            return target.FadeIn(duration, easing).SetDelay(delay);
        }

        public static Tweener FadeIn(this Graphic target, float duration = 0.5f, Ease easing = Ease.InSine)
        {
            // RGB is captured once, so each tween update writes the captured RGB back. Any colour
            // change made to the graphic while the fade runs is overwritten, and only alpha
            // animates.
            Color backupColor = target.color;
            target.color = new Color(backupColor.r, backupColor.g, backupColor.b, 0.0f);
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 1, duration).SetId(target.GetInstanceID()).SetEase(easing);
        }

        public static Tweener FadeIn(this Graphic target, float duration, float delay, Ease easing = Ease.InSine)
        {
            return target.FadeIn(duration, easing).SetDelay(delay);
        }

        /// <summary>
        /// Unlike the Graphic and CanvasGroup versions, duration has no default here, so callers
        /// must pass it.
        /// </summary>
        public static Tweener FadeIn(this SpriteRenderer target, float duration, Ease easing = Ease.InSine)
        {
            Color backupColor = target.color;
            target.color = new Color(backupColor.r, backupColor.g, backupColor.b, 0.0f);

            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 1, duration).SetId(target.GetInstanceID()).SetEase(easing);
        }

        /// <summary>
        /// Starts from the current alpha, so fading an already transparent group completes with no
        /// visible change.
        /// </summary>
        public static Tweener FadeOut(this CanvasGroup target, float duration, Ease easing = Ease.InSine)
        {
            return DOTween.To(x => target.alpha = x, target.alpha, 0, duration).SetId(target.GetTweenID()).SetEase(easing);
        }

        public static Tweener FadeOut(this CanvasGroup target, float duration, float delay, Ease easing = Ease.InSine)
        {
            return DOTween.To(x => target.alpha = x, target.alpha, 0, duration).SetId(target.GetTweenID()).SetDelay(delay).SetEase(easing);
        }

        /// <summary>
        /// Starts from whatever alpha the graphic has now, while the delayed overload below first
        /// forces alpha to 1.
        /// </summary>
        public static Tweener FadeOut(this Graphic target, float duration = 0.5f, Ease easing = Ease.InSine)
        {
            Color backupColor = target.color;
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 0, duration).SetId(target.GetTweenID()).SetEase(easing);
        }

        public static Tweener FadeOut(this Graphic target, float duration, float delay, Ease easing = Ease.InSine)
        {
            Color backupColor = target.color;
            // Alpha is forced to 1 immediately, before the delay elapses, so the graphic becomes
            // fully visible at creation time and the tween then runs from 1 to 0.
            target.color = new Color(backupColor.r, backupColor.g, backupColor.b, 1);
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 0, duration).SetId(target.GetInstanceID()).SetDelay(delay).SetEase(easing);
        }

        /// <summary>
        /// Shadow (and its subclasses) fades its effectColor rather than a graphic colour, starting
        /// from the current effect alpha.
        /// </summary>
        public static Tweener FadeOut(this Shadow target, float duration = 0.5f, Ease easing = Ease.InSine)
        {
            Color backupColor = target.effectColor;
            return DOTween.To(x => target.effectColor = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.effectColor.a, 0, duration).SetId(target.GetTweenID()).SetEase(easing);
        }

        public static Tweener FadeOut(this Shadow target, float duration, float delay, Ease easing = Ease.InSine)
        {
            Color backupColor = target.effectColor;
            return DOTween.To(x => target.effectColor = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.effectColor.a, 0, duration).SetId(target.GetTweenID()).SetDelay(delay).SetEase(easing);
        }

        public static Tweener FadeOut(this SpriteRenderer target, float duration, Ease easing = Ease.InSine)
        {
            Color backupColor = target.color;
            // Both SpriteRenderer fade-outs force alpha to 1 first, so the tween always runs the
            // full 1 to 0 range.
            target.color = new Color(backupColor.r, backupColor.g, backupColor.b, 1);
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 0, duration).SetId(target.GetInstanceID()).SetEase(easing);
        }

        public static Tweener FadeOut(this SpriteRenderer target, float duration, float delay, Ease easing = Ease.InSine)
        {
            Color backupColor = target.color;
            target.color = new Color(backupColor.r, backupColor.g, backupColor.b, 1);
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, 0, duration).SetId(target.GetInstanceID()).SetDelay(delay).SetEase(easing);
        }

        /// <summary>
        /// Builds two independent tweens rather than a Sequence. With duration 0.5 the fade-in runs
        /// from 0 to 0.5 s and the fade-out starts at 0.52 s. The fade-out overload sets alpha to 1
        /// at creation, but the fade-in's updates overwrite that until it finishes. Both tweens
        /// carry the same ID.
        /// </summary>
        public static Tweener[] FadeInOutWithPingPong(this Graphic target, float duration)
        {
            var tweenA = target.FadeIn(duration);
            var tweenB = target.FadeOut(duration, duration + 0.02f);
            return new Tweener[] { tweenA, tweenB };
        }

        /// <summary>
        /// Same pattern as above, with the gap between the end of the fade-in and the start of the
        /// fade-out set by the caller's delay instead of 0.02 s.
        /// </summary>
        public static Tweener[] FadeInOutWithPingPong(this Graphic target, float duration, float delay)
        {
            var tweenA = target.FadeIn(duration);
            var tweenB = target.FadeOut(duration, duration + delay);
            return new Tweener[] { tweenA, tweenB };
        }

        public static Tweener FadeInOutWithLoop(this Graphic target, float duration = 0.5f, int loopCount = 0)
        {
            Color backupColor = target.color;
            // The target is chosen by an exact float comparison: alpha 1 fades to 0, and any other
            // alpha, for example 0.5, fades to 1.
            var endValue = (backupColor.a == 1) ? 0 : 1;
            return DOTween.To(x => target.color = new Color(backupColor.r, backupColor.g, backupColor.b, x), target.color.a, endValue, duration).SetId(target.GetTweenID())
                            .SetEase(Ease.InSine)
                            .SetLoops(loopCount);
        }

        public static Tweener PunchScale(this Transform transform, float scale, float duration, int vibrato, TweenCallback OnCompleted = null)
        {
            // Vector2.one * scale is widened to a Vector3 with z = 0, so only x and y scale are
            // punched. For example, scale 0.2 gives the punch (0.2, 0.2, 0).
            var tween = transform.DOPunchScale(Vector2.one * scale, duration, vibrato);
            // Plain assignment replaces any callback already on the tween, and a null argument
            // leaves none.
            tween.onComplete = OnCompleted;
            return tween;
        }

        public static Tweener PunchScale1(this Transform transform)
        {
            return transform.DOPunchScale(UIPunchScaleInfo1.Direction * UIPunchScaleInfo1.Force, UIPunchScaleInfo1.Duration, UIPunchScaleInfo1.Vibrato);
        }

        public static Tweener PunchScale2(this Transform transform)
        {
            return transform.DOPunchScale(UIPunchScaleInfo2.Direction * UIPunchScaleInfo2.Force, UIPunchScaleInfo2.Duration, UIPunchScaleInfo2.Vibrato);
        }

        public static Tweener PunchScale1Rewind(this Transform transform, Vector3 origin)
        {
            var tween = transform.DOPunchScale(UIPunchScaleInfo1.Direction * UIPunchScaleInfo1.Force, UIPunchScaleInfo1.Duration, UIPunchScaleInfo1.Vibrato);
            // DOPunchScale returns toward the scale the object had when the punch began. Writing
            // the caller's origin on completion pins the final scale to a known value instead.
            tween.onComplete = () => transform.localScale = origin;
            return tween;
        }

        public static Tweener PunchScale2Rewind(this Transform transform, Vector3 origin)
        {
            var tween = transform.DOPunchScale(UIPunchScaleInfo2.Direction * UIPunchScaleInfo2.Force, UIPunchScaleInfo2.Duration, UIPunchScaleInfo2.Vibrato);
            tween.onComplete = () => transform.localScale = origin;
            return tween;
        }

        public static Tweener PunchScaleShort1Rewind(this Transform transform, Vector3 origin)
        {
            var tween = transform.DOPunchScale(UIPunchScaleShortInfo1.Direction * UIPunchScaleShortInfo1.Force, UIPunchScaleShortInfo1.Duration, UIPunchScaleShortInfo1.Vibrato);
            tween.onComplete = () => transform.localScale = origin;
            return tween;
        }

        public static Tweener PunchScaleShort2Rewind(this Transform transform, Vector3 origin)
        {
            var tween = transform.DOPunchScale(UIPunchScaleShortInfo2.Direction * UIPunchScaleShortInfo2.Force, UIPunchScaleShortInfo2.Duration, UIPunchScaleShortInfo2.Vibrato);
            tween.onComplete = () => transform.localScale = origin;
            return tween;
        }

        public static Tweener PunchScale(this RectTransform rectTransform, float scale, float duration, int vibrato, TweenCallback OnCompleted = null)
        {
            var tween = rectTransform.DOPunchScale(Vector2.one * scale, duration, vibrato);
            tween.onComplete = OnCompleted;
            return tween;
        }

        /// <summary>
        /// For a RectTransform-typed receiver, C# picks this overload over the Transform one
        /// because it is more specific. It uses the stronger Info2 preset, so it behaves like
        /// Transform.PunchScale2 rather than Transform.PunchScale1.
        /// </summary>
        public static Tweener PunchScale1(this RectTransform rectTransform)
        {
            return rectTransform.DOPunchScale(UIPunchScaleInfo2.Direction * UIPunchScaleInfo2.Force, UIPunchScaleInfo2.Duration, UIPunchScaleInfo2.Vibrato);
        }

        public static Tweener PunchScale1Rewind(this RectTransform rectTransform, Vector3 origin)
        {
            var tween = rectTransform.DOPunchScale(UIPunchScaleInfo2.Direction * UIPunchScaleInfo2.Force, UIPunchScaleInfo2.Duration, UIPunchScaleInfo2.Vibrato);
            tween.onComplete = () => rectTransform.localScale = origin;
            return tween;
        }

        public static Tweener PunchPosition1Rewind(this RectTransform rectTransform, Vector3 origin, UnityEngine.Events.UnityAction OnComplete)
        {
            // The punch vector is (10, 0), so the element shakes only horizontally in canvas
            // units.
            var tween = rectTransform.DOPunchPosition(UIPunchPositionInfo1.Direction * UIPunchPositionInfo1.Force, UIPunchPositionInfo1.Duration, UIPunchPositionInfo1.Vibrato);
            // The position is restored before the caller's callback runs, so the callback sees the
            // origin position.
            tween.onComplete = () =>
            {
                rectTransform.localPosition = origin;
                OnComplete?.Invoke();
            };
            return tween;
        }

        public static Tweener PunchPosition1Rewind(this Transform transform, Vector3 origin, UnityEngine.Events.UnityAction OnComplete)
        {
            // The world preset gives a punch of (0.1, 0) with 10 vibrations, and a call on a plain
            // Transform resolves here.
            var tween = transform.DOPunchPosition(PunchPositionInfo1.Direction * PunchPositionInfo1.Force, PunchPositionInfo1.Duration, PunchPositionInfo1.Vibrato);
            tween.onComplete = () =>
            {
                transform.localPosition = origin;
                OnComplete?.Invoke();
            };
            return tween;
        }
    }
}
