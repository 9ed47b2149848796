/*
 * Typewriter text. StartTyping runs a coroutine that reveals FullText a character at a time at
 * WordsPerSecond, plays a looping typing sound and resizes the background, then shows the full
 * text and the input icon. While FullText is set, LateUpdate polls submit. A press while the
 * coroutine is alive jumps to the full text; a press after that clears the text and calls the
 * single registered completion callback. Close clears the text, the background, the icon and the
 * callback.
 */
using System.Collections;
using DG.Tweening;
using ObmeRix.Audio;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {
    public class UITypingText : UCBaseText {
        /// <summary>
        /// Counted in characters by GetWords; a value of 0 skips the reveal and shows the full text
        /// at once.
        /// </summary>
        public float WordsPerSecond;
        /// <summary>
        /// Wait after typing before the coroutine handle is cleared. A press during this wait is
        /// treated as a press during typing and only shows the full text again.
        /// </summary>
        public float DespawnDelayTime;

        public string CurrentText;
        public string FullText;

        public UITextBackground TypingTextBackground;
        public UIInputIcon InputIcon;

        public AudioClip[] TypingSFXs;
        private AudioObject SpawnedSFX;

        public UnityAction OnCompletedCallback;
        UnityAction onCompletedTalkCallback;

        Coroutine m_typingCoroutine;
        KeyCode m_keyCodeToNextTalk;

        UICommandInfo UICommand;

        /// <summary>
        /// Only runs while a full text is set, so a closed box ignores submit; the command is reset
        /// so one press is handled once.
        /// </summary>
        void LateUpdate() {
            if (!string.IsNullOrEmpty(FullText)) {
                UICommand = InputManager.GetUICommand();

                if (UICommand.isChanged && UICommand.submit) {
                    OnButtonDown();
                    InputManager.ResetUICommand();
                }
            }
        }

        void OnButtonDown() {
            // First press finishes the line. The press after that clears it and advances.
            if (StopTyping()) {
                // 출력 중이면 모든 텍스트가 출력되도록 변경
                SetText(FullText);
                ResizeBackground();
                return;
            }

            ResetText();
            ResetBackgroundSize();
            StopTypingSFX();

            CallCompletedEvent();
        }

        public void Close() {
            ResetText();
            ResetFullText();
            ResetBackgroundSize();
            DeactivateInputIcon();
            UnregisterCompletedEvent();
        }

        public void SetFullText(string fullText) {
            FullText = fullText;
        }

        public void ResetFullText() {
            FullText = null;
        }

        public void StartTyping() {
            DeactivateInputIcon();
            m_typingCoroutine = StartCoroutine(ProcessTyping());
        }

        /// <summary>
        /// The revealed length is elapsedTime times WordsPerSecond, so at 20 per second after 0.25
        /// seconds the count is 5.
        /// </summary>
        IEnumerator ProcessTyping() {
            float elapsedTime = 0f;

            PlayTypingSFX();

            if (!Mathf.Approximately(WordsPerSecond, 0f)) {
                while (!FullText.Equals(CurrentText)) {
                    elapsedTime += Time.deltaTime;
                    CurrentText = GetWords(FullText, elapsedTime * WordsPerSecond);
                    SetText(CurrentText);
                    ResizeBackground();

                    yield return null;
                }
            }

            // Runs both after the reveal and when the reveal is skipped, so the full text always
            // ends up shown.
            StopTypingSFX();

            SetText(FullText);
            ResizeBackground();
            ActivateInputIcon();

            if (!Mathf.Approximately(DespawnDelayTime, 0f)) {
                yield return new WaitForSeconds(DespawnDelayTime);
            }

            m_typingCoroutine = null;
        }

        /// <summary>
        /// Returns true when the coroutine was still alive, including during the despawn delay. It
        /// stops the sound and shows the input icon.
        /// </summary>
        bool StopTyping() {
            if (m_typingCoroutine != null) {
                StopTypingSFX();

                if (InputIcon != null) {
                    InputIcon.SetActive(true);
                }

                StopCoroutine(m_typingCoroutine);
                m_typingCoroutine = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A count of n returns the first n - 1 characters; for example, 5 gives 4. The whole
        /// string comes back only once the count exceeds the text length. Each step also re-applies
        /// the previous CurrentText and resizes the background.
        /// </summary>
        string GetWords(string text, float wordCount) {
            float remainCount = wordCount;
            for (int i = 0; i < text.Length; ++i) {
                remainCount -= 1;

                // 폰트 색상 값 '#FFFFFF' 등도 전부 계산되기 때문에 폰트 길이와 다를 수 있으니 주의해야한다.
                // 입력 타이밍에 따라 color 값이 잘려서 들어갈 수도 있다...
                // 폰트 Stroke 설정이 적용되지 않을 수도 있다...

                SetText(CurrentText);
                ResizeBackground();

                if (remainCount <= 0) {
                    return text.Substring(0, i);
                }
            }

            return text;
        }

        void ResizeBackground() {
            if (TypingTextBackground != null) {
                TypingTextBackground.ResizeBackground();
            }
        }

        void ResetBackgroundSize() {
            if (TypingTextBackground != null) {
                TypingTextBackground.ResetBackgroundSize();
            }
        }

        void ActivateInputIcon() {
            if (InputIcon != null) {
                InputIcon.SetActive(true);
            }
        }

        void DeactivateInputIcon() {
            if (InputIcon != null) {
                InputIcon.SetActive(false);
            }
        }

        void PlayTypingSFX() {
            if (TypingSFXs == null) {
                return;
            }

            if (TypingSFXs.Length == 0) {
                return;
            }

            // A random clip is picked for each line and loops until StopTypingSFX.
            AudioClip sfx = TypingSFXs[Random.Range(0, TypingSFXs.Length)];
            if (sfx != null) {
                SpawnedSFX = AudioManager.PlaySFXLoop(sfx);
            }
        }

        void StopTypingSFX() {
            if (SpawnedSFX != null) {
                AudioManager.StopSFX(SpawnedSFX);
                SpawnedSFX = null;
            }
        }

        void CallCompletedEvent() {
            if (onCompletedTalkCallback != null) {
                onCompletedTalkCallback();
            }
        }

        /// <summary>
        /// Holds only one callback; registering a new one replaces the old.
        /// </summary>
        public void RegisterCompletedEvent(UnityAction callback) {
            onCompletedTalkCallback = callback;
        }

        void UnregisterCompletedEvent() {
            onCompletedTalkCallback = null;
        }
    }
}
