/*
 * Singleton talk box that plays a sequence of dialogue lines. Setup looks up lines for an NPC, the
 * current stage, a tutorial, a completion flag and an affinity value. Open locks character input,
 * triggers the open animation and callback, then shows the first line. Each line is typed out by
 * UITypingText, which calls NextTalk back when the player advances. After the last line, Close
 * runs its callback and unlocks input one frame later. Setup must have loaded lines before Open,
 * because NextTalk reads them.
 */
using DG.Tweening;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {
    public class UITalkBox : XBehaviour {
        /// <summary>
        /// Set to whichever instance last ran OnInit.
        /// </summary>
        public static UITalkBox Instance;

        [Header("[ Component ]")]
        public Animator Animator;

        [Header("[ UI ]")]
        public UCPortrait Portrait;
        public UITypingText TypingText;
        public UIInputIcon InputIcon;

        [Header("[ Hide In Inspector ]")]
        public UnityAction OnOpenCallback;
        public UnityAction OnCloseCallback;

        [SerializeField]
        private int currentIndex;
        [SerializeField]
        private TalkStringData[] m_talkDatas;

        public bool IsOpened;

        public const string kPortraitNameFormat = "portrait_{0}";

        protected override void OnInit() {
            base.OnInit();

            Instance = this;
        }

        /// <summary>
        /// Returns false and keeps any earlier lines when the lookup finds none; the input icon is
        /// loaded either way.
        /// </summary>
        public bool Setup(NpcNames characterName, TutorialNames tutorial, bool isComplete = false, int affinity = 0) {
            StageNames stageName = GameApp.data.stage.CurrentStageName;
            TalkStringData[] talkDatas = JsonDataManager.FindTalkStringDataClone(characterName,
                stageName, tutorial, isComplete, affinity);
            InputIcon.LoadIcon();

            if (talkDatas != null && talkDatas.Length > 0) {
                m_talkDatas = talkDatas;
                currentIndex = 0;
                return true;
            }

            return false;
        }

        public void Open() {
            GameOption.LockCharacterInput();

            // Open always restarts from the first loaded line.
            currentIndex = 0;
            IsOpened = true;

            if (Animator != null) {
                Animator.UpdateAnimatorTriggerIfExists("Open");
            }

            if (OnOpenCallback != null) {
                OnOpenCallback();
            }

            NextTalk();
        }

        public void Close() {
            IsOpened = false;

            if (Animator != null) {
                Animator.UpdateAnimatorTriggerIfExists("Close");
            }

            if (TypingText != null) {
                TypingText.Close();
            }

            if (OnCloseCallback != null) {
                OnCloseCallback();
            }

            // Unlocking waits one frame, so input handled later in this frame still finds the
            // character locked.
            CoroutineNextFrame(() => GameOption.UnlockCharacterInput());
        }

        void SetPortrait(SpeakerNames speakerName) {
            if (Portrait != null) {
                Portrait.Setup(speakerName.ToString());
            }
        }

        void NextTalk() {
            if (m_talkDatas.Length > currentIndex) {
                SpeakerNames speakerName = m_talkDatas[currentIndex].Speaker;
                SetPortrait(speakerName);

                if (TypingText != null) {
                    string talkString = m_talkDatas[currentIndex].GetString();
                    TypingText.SetFullText(talkString);
                    TypingText.ResetText();
                    TypingText.RefreshFont();
                    // Registering NextTalk replaces any earlier callback. The typing text calls it
                    // on the press that follows a fully shown line, not when typing itself ends.
                    TypingText.StartTyping();

                    // Typing이 끝난 다음 호출할 메서드
                    TypingText.RegisterCompletedEvent(NextTalk);
                }

                ++currentIndex;
            } else {
                Close();
            }
        }
    }
}
