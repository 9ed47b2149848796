/*
 * Drives a label that may be a legacy UI Text, a TextMesh Pro text, or both, and pushes every
 * text, colour, size, alpha and font change to whichever is assigned. When StringKey is set, the
 * content comes from the string table. It is looked up again, together with font and size, when
 * the component is enabled and when the language changes, unless the block flags skip it. DOTween
 * tweeners for fades and blinks are kept in fields so they can be stopped later, and each clears
 * its field when it completes.
 */
using DG.Tweening;
using ObmeRix.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCBaseText : XBehaviour
    {
        /// <summary>
        /// Key into the string table used by RefreshText; when empty, the text is set only from
        /// code.
        /// </summary>
        public string StringKey;

        public Text Text;
        public TextMeshProUGUI TextPro;
        public Shadow TextShadow;
        public Outline TextOutline;

        public FontTypes FontType;
        /// <summary>
        /// Per-language sizes; RefreshFontSize applies the entry for the current language and keeps
        /// the size when no entry matches.
        /// </summary>
        public FontSizeByLanguage[] FontSizes;

        /// <summary>
        /// Skips the text lookup on enable and the language-change subscription; OnStart and
        /// Refresh still look the text up.
        /// </summary>
        public bool BlockRefreshText;
        /// <summary>
        /// Skips the full refresh that OnStart otherwise runs once.
        /// </summary>
        public bool BlockRefreshTextOnStart;
        public bool UsePunchScaleOnChange;

        /// <summary>
        /// Language last read by RefreshLanguage, used to pick the font asset.
        /// </summary>
        private GameLanguages language;

        private Tweener blinkTweener;
        private Tweener fadeTextTweener;
        private Tweener fadeShadowTweener;
        private Tweener fadeOutlineTweener;

        protected override void OnEnabled()
        {
            base.OnEnabled();

            if (BlockRefreshText == false)
            {
                RefreshText();
            }
            RefreshFont();
            RefreshFontSize();
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (BlockRefreshTextOnStart == false)
            {
                // Refreshes text, font and size once more at start, after the refresh done on
                // enable.
                OnChangedLanguage();
            }
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            if (BlockRefreshText == false)
            {
                // Unregister tests the same flag, so the subscription is removed under the same
                // condition it was added.
                GlobalEvent.Register(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnChangedLanguage);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (BlockRefreshText == false)
            {
                GlobalEvent.Unregister(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnChangedLanguage);
            }
        }

        private void OnChangedLanguage()
        {
            Refresh();
            RefreshFontSize();
        }

        /// <summary>
        /// The legacy Text is checked first; with neither component assigned, the label counts as
        /// empty.
        /// </summary>
        public bool IsNullOrEmpty()
        {
            if (Text != null)
            {
                return string.IsNullOrEmpty(Text.text);
            }
            if (TextPro != null)
            {
                return string.IsNullOrEmpty(TextPro.text);
            }
            return true;
        }

        public string GetContent()
        {
            if (Text != null)
            {
                return Text.text;
            }
            if (TextPro != null)
            {
                return TextPro.text;
            }
            // Null here means no component is assigned, unlike an empty string from an assigned
            // one.
            return null;
        }

        public void InitializePosition()
        {
            if (Text != null)
            {
                Text.transform.localPosition = Vector3.zero;
            }
            if (TextPro != null)
            {
                TextPro.transform.localPosition = Vector3.zero;
            }
        }

        public void SetAlpha(float alpha)
        {
            if (Text != null)
            {
                // Keeps each current RGB and replaces only alpha, on both texts and on the shadow
                // and outline effect colours.
                Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, alpha);
            }
            if (TextPro != null)
            {
                TextPro.color = new Color(TextPro.color.r, TextPro.color.g, TextPro.color.b, alpha);
            }
            if (TextShadow != null)
            {
                TextShadow.effectColor = new Color(TextShadow.effectColor.r, TextShadow.effectColor.g, TextShadow.effectColor.b, alpha);
            }
            if (TextOutline != null)
            {
                TextOutline.effectColor = new Color(TextOutline.effectColor.r, TextOutline.effectColor.g, TextOutline.effectColor.b, alpha);
            }
        }

        public void SetColor(Color color)
        {
            if (Text != null)
            {
                Text.color = color;
            }
            if (TextPro != null)
            {
                TextPro.color = color;
            }
        }

        public void SetFontSize(int size)
        {
            if (Text != null)
            {
                Text.fontSize = size;
            }
            if (TextPro != null)
            {
                TextPro.fontSize = size;
            }
        }

        public virtual void SetText(string content)
        {
            // When both components are assigned, the TextPro comparison decides whether the
            // content changed.
            bool isChangedContent = false;

            if (Text != null)
            {
                isChangedContent = Text.text != content;
                Text.text = content;
            }
            if (TextPro != null)
            {
                isChangedContent = TextPro.text != content;
                TextPro.text = content;
            }

            // Punches only on a real change, so setting the same string again does not replay it.
            if (UsePunchScaleOnChange && isChangedContent)
            {
                PunchScale1Rewind();
            }
        }

        public void SetTextNextFrame(string content)
        {
            void OnNextFrame()
            {
                SetText(content);
            }

            // The local function captures content, so the value passed here is the one set on the
            // next frame.
            CoroutineNextFrame(OnNextFrame);
        }

        public void SetTextNextFixedDelta(string content)
        {
            void OnNextFixedDelta()
            {
                SetText(content);
            }

            // Waits one physics step's length rather than one frame.
            CoroutineNextTimer(Time.fixedDeltaTime, OnNextFixedDelta);
        }

        public virtual void ResetText()
        {
            if (Text != null)
            {
                Text.text = null;
            }
            if (TextPro != null)
            {
                TextPro.text = null;
            }
        }

        /// <summary>
        /// Each assigned component gets its own lookup result.
        /// </summary>
        public void SetTextByStringKey(string key)
        {
            if (Text != null)
            {
                Text.text = JsonDataManager.FindStringClone(key);
            }
            if (TextPro != null)
            {
                TextPro.text = JsonDataManager.FindStringClone(key);
            }
        }

        public virtual void RefreshText()
        {
            if (string.IsNullOrEmpty(StringKey) == false)
            {
                SetTextByStringKey(StringKey);
            }
        }

        public void FadeOut(float duration)
        {
            // A zero duration leaves alpha untouched instead of fading instantly.
            if (Mathf.Approximately(0.0f, duration))
            {
                return;
            }

            if (Text != null)
            {
                fadeTextTweener = TweenEx.FadeOut(Text, duration);
                // Clearing the field on completion lets StopFadeOut skip finished tweens.
                fadeTextTweener.onComplete = () =>
                {
                    fadeTextTweener = null;
                };
            }
            if (TextPro != null)
            {
                // Text and TextPro share fadeTextTweener, so when both are assigned, only the
                // TextPro tween is kept for StopFadeOut.
                fadeTextTweener = TweenEx.FadeOut(TextPro, duration);
                fadeTextTweener.onComplete = () =>
                {
                    fadeTextTweener = null;
                };
            }
            if (TextOutline != null)
            {
                fadeOutlineTweener = TweenEx.FadeOut(TextOutline, duration);
                fadeOutlineTweener.onComplete = () =>
                {
                    fadeOutlineTweener = null;
                };
            }
            if (TextShadow != null)
            {
                fadeShadowTweener = TweenEx.FadeOut(TextShadow, duration);
                fadeShadowTweener.onComplete = () =>
                {
                    fadeShadowTweener = null;
                };
            }
        }

        public void FadeOut(float delayTime, float duration)
        {
            if (Mathf.Approximately(0.0f, duration))
            {
                return;
            }

            if (Text != null)
            {
                // Same as the other overload, but passes delayTime to each tween; note that the
                // delay comes first in this signature.
                fadeTextTweener = TweenEx.FadeOut(Text, duration, delayTime);
                fadeTextTweener.onComplete = () =>
                {
                    fadeTextTweener = null;
                };
            }
            if (TextPro != null)
            {
                fadeTextTweener = TweenEx.FadeOut(TextPro, duration, delayTime);
                fadeTextTweener.onComplete = () =>
                {
                    fadeTextTweener = null;
                };
            }
            if (TextOutline != null)
            {
                fadeOutlineTweener = TweenEx.FadeOut(TextOutline, duration, delayTime);
                fadeOutlineTweener.onComplete = () =>
                {
                    fadeOutlineTweener = null;
                };
            }
            if (TextShadow != null)
            {
                fadeShadowTweener = TweenEx.FadeOut(TextShadow, duration, delayTime);
                fadeShadowTweener.onComplete = () =>
                {
                    fadeShadowTweener = null;
                };
            }
        }

        public void StopFadeOut()
        {
            if (fadeTextTweener != null)
            {
                // Kill(true) completes each tween first, so stopping leaves the text fully faded
                // and lets onComplete clear the field.
                fadeTextTweener.Kill(true);
            }
            if (fadeOutlineTweener != null)
            {
                fadeOutlineTweener.Kill(true);
            }
            if (fadeShadowTweener != null)
            {
                fadeShadowTweener.Kill(true);
            }
        }

        public void StartBlink(float duration, int loopCount)
        {
            // Only the legacy Text blinks, and a call made while a blink is running is ignored.
            if (Text != null && blinkTweener == null)
            {
                blinkTweener = TweenEx.FadeInOutWithLoop(Text, duration, loopCount);
                blinkTweener.onComplete = () =>
                {
                    // Restores full alpha after the last loop, whatever alpha the blink ended on.
                    Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, 1.0f);
                    blinkTweener = null;
                };
            }
        }

        public void StopBlink()
        {
            if (blinkTweener != null)
            {
                // Completing the tween runs its onComplete, which restores full alpha.
                blinkTweener.Kill(true);
                blinkTweener = null;
            }
        }

        public void Refresh()
        {
            RefreshText();
            RefreshFont();
            RefreshFontSize();
        }

        public void RefreshFont()
        {
            RefreshLanguage();

            // A missing asset for the language, or a None entry for FontType, leaves the current
            // fonts in place.
            FontAsset fontAsset = AssetManager.GetFontAsset(language);
            if (fontAsset == null)
            {
                return;
            }

            FontAssetData fontAssetData = fontAsset.GetFontAssetData(FontType);
            if (fontAssetData.Type == FontTypes.None)
            {
                return;
            }

            // Each component takes only its own kind of font, and a null font is never assigned.
            if (Text != null && fontAssetData.Font != null)
            {
                Text.font = fontAssetData.Font;
            }
            if (TextPro != null && fontAssetData.FontAsset != null)
            {
                TextPro.font = fontAssetData.FontAsset;
            }
        }

        private void RefreshLanguage()
        {
            if (GameApp.data != null)
            {
                language = GameApp.data.setting.GetLanguage();
            }
            else
            {
                // English is the fallback while GameApp.data does not exist.
                language = GameLanguages.English;
            }
        }

        public void RefreshFontSize()
        {
            if (FontSizes != null)
            {
                if (GameApp.data != null)
                {
                    // Reads the language directly instead of using the cached field, and does
                    // nothing while GameApp.data is null; with duplicate entries for one language,
                    // the last one wins.
                    GameLanguages currentLanguage = GameApp.data.setting.GetLanguage();
                    for (int i = 0; i < FontSizes.Length; i++)
                    {
                        if (FontSizes[i].Language == currentLanguage)
                        {
                            SetFontSize(FontSizes[i].FontSize);
                        }
                    }
                }
            }
        }

        public void RefreshSelectColor(TextStates state)
        {
            // Disabled and Locked share gray; any other state keeps the current colour.
            switch (state)
            {
                case TextStates.Enabled:
                    SetColor(Color.white);
                    break;
                case TextStates.Selected:
                    SetColor("FECC02".HexToColor());
                    break;
                case TextStates.Disabled:
                case TextStates.Locked:
                    SetColor(Color.gray);
                    break;
                default:
                    break;
            }
        }

        public Vector2 TextSizeDelta
        {
            get
            {
                if (Text != null)
                {
                    return Text.rectTransform.sizeDelta;
                }
                if (TextPro != null)
                {
                    return TextPro.rectTransform.sizeDelta;
                }
                // Falls back to this object's own rect when no text component is assigned.
                return rectTransform.sizeDelta;
            }
        }

        public float FontSize
        {
            get
            {
                if (Text != null)
                {
                    return Text.fontSize;
                }
                if (TextPro != null)
                {
                    return TextPro.fontSize;
                }
                // Returns 1 rather than 0 when no text component is assigned.
                return 1.0f;
            }
        }

        public float ContentLength
        {
            get
            {
                if (Text != null)
                {
                    return Text.text.Length;
                }
                if (TextPro != null)
                {
                    // TextMesh Pro keeps the null that ResetText sets, which has no length.
                    return TextPro.text == null ? 0 : TextPro.text.Length;
                }
                return 0.0f;
            }
        }

        public bool IsContentNullOrEmpty
        {
            get
            {
                if (Text != null)
                {
                    return string.IsNullOrEmpty(Text.text);
                }
                if (TextPro != null)
                {
                    return string.IsNullOrEmpty(TextPro.text);
                }
                return true;
            }
        }
    }
}
