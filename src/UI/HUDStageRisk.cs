/*
 * HUD panel for stage risk. On stage start and on every risk level change, Refresh reads the stage
 * data. At maximum risk, the slider, the elite appear rate and the time text are pinned to full;
 * otherwise the current level is recorded, the rate and the time are reset and the slider shows
 * the level rate. Refresh then recolours the level icons, which OnInit creates once from a game
 * constant, updates the difficulty and stage name, and plays an effect on the highest reached
 * icon. SetWarningCountdown shows a notice and blinks the icon of the next level.
 */
using ObmeRix;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.UI {
    public class HUDStageRisk : XBehaviour {
        public Transform Rect;
        public UICanvasGroupFader Fader;
        [Header("[ Text ]")]
        public UCBaseText GameElapsedTimeText;
        public UCBaseText DifficultyText;
        public UCBaseText StageNameText;
        [Header("[ RiskLevel ]")]
        public Slider RiskLevelSlider;
        public UIProgressBar AppearRateProgressbar;
        public Transform RiskLevelIconGroup;
        public GameObject IconPrefab;
        /// <summary>
        /// Rebuilt in OnInit by CreateRiskLevelIcons, so any icons assigned in the inspector are
        /// replaced.
        /// </summary>
        public RiskLevelIcon[] RiskLevelIcons;
        [HideInInspector]
        public Vector3 IconOriginScale;
        string m_appearRateFormat;
        /// <summary>
        /// Loaded the first time a countdown is set and reused after that.
        /// </summary>
        string m_warningFormat;
        /// <summary>
        /// The countdown value last announced; a repeat of the same value shows nothing, and 0
        /// means none.
        /// </summary>
        int m_countdown;
        /// <summary>
        /// Number of risk levels reached; icons with an index below it are shown as active.
        /// </summary>
        int m_riskLevel;

        protected override void OnInit() {
            base.OnInit();

            // Icons are created before the fader is hidden, so the first Refresh already has every
            // icon slot.
            CreateRiskLevelIcons();

            if (Fader != null) {
                Fader.SetAlpha(0f);
            }
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.STAGE_STARTED, Refresh);
            GlobalEvent.Register(GlobalEventType.RISK_LEVEL_CHANGED, Refresh);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, Refresh);
            GlobalEvent.Unregister(GlobalEventType.RISK_LEVEL_CHANGED, Refresh);
        }

        /// <summary>
        /// Refresh reads every value again from GameApp.data.stage, so it can run on any event
        /// without arguments.
        /// </summary>
        void Refresh() {
            bool riskLevelMax = GameApp.data.stage.CheckRiskLevelMax();
            if (riskLevelMax) {
                SetMaxRiskLevel();
                SetMaxRiskLevelFillAmount();
                SetMaxEliteAppearRate();
                SetMaxElapsedTime();
            } else {
                m_riskLevel = GameApp.data.stage.RiskLevel;
                // Below the maximum, the rate bar and the time text go back to zero.
                ResetEliteAppearRate();
                ResetStageElapsedTime();
                SetRiskLevelFillAmount(GameApp.data.stage.GetRiskLevelRate());
            }

            RefreshGreyScaleRiskLevelIcons();
            RefreshDifficulty();
            RefreshStage();
            StartIconEffect();
        }

        public void FadeIn() {
            if (Fader != null) {
                Fader.FadeIn();
            }
        }

        public void FadeOut() {
            if (Fader != null) {
                Fader.FadeOut();
            }
        }

        public void FadeIn(float duration) {
            if (Fader != null) {
                Fader.FadeIn(duration);
            }
        }

        public void FadeOut(float duration) {
            if (Fader != null) {
                Fader.FadeOut(duration);
            }
        }

        /// <summary>새롭게 추가된 Risk Level까지 남은 시간</summary>
        public void SetWarningCountdown(int countDown) {
            // Checked for empty as well as null, so an empty lookup result is fetched again on the
            // next call.
            if (string.IsNullOrEmpty(m_warningFormat)) {
                m_warningFormat = JsonDataManager.FindStringClone("StageRisk_Warning");
            }

            // Only a changed value is announced. For example, with m_riskLevel 2 and countDown 10,
            // the format gets 10 and 3, the level about to be added. A value of zero or below is
            // stored but shows no notice.
            if (m_countdown != countDown) {
                m_countdown = countDown;
                if (countDown > 0) {
                    string text = string.Format(m_warningFormat, countDown, m_riskLevel + 1);
                    UIGameNotice.Instance.SetText(text);
                    UIGameNotice.Instance.Show();
                    // The notice is shown and then immediately told to fade out, so it appears
                    // briefly.
                    UIGameNotice.Instance.FadeOut();

                    StartBlinkRiskLevelIcon();
                }
            }
        }

        /// <summary>
        /// Zeroing the stored value lets the next countdown be shown even if it matches the
        /// previous one.
        /// </summary>
        public void ResetWarningCountdown() {
            m_countdown = 0;
            UIGameNotice.Instance.SetText(null);
            UIGameNotice.Instance.Hide();
        }

        /// <summary>
        /// The level becomes the rounded game constant, and greyscale is removed from every icon's
        /// inactive image.
        /// </summary>
        public void SetMaxRiskLevel() {
            float defaultStageRiskLevelMax = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX);
            m_riskLevel = Mathf.RoundToInt(defaultStageRiskLevelMax);
            for (int i = 0; i < RiskLevelIcons.Length; i++) {
                RiskLevelIcons[i].DeactiveImage.DisableGreyScale();
            }
        }

        /// <summary>
        /// Plays the effect on the icon for the highest reached level, index m_riskLevel - 1; for
        /// example, level 3 uses icon 2. Nothing happens at level 0 or when the level exceeds the
        /// icon count.
        /// </summary>
        public void StartIconEffect() {
            if (RiskLevelIcons == null) {
                return;
            }
            if (m_riskLevel <= 0) {
                return;
            }
            if (RiskLevelIcons.Length <= m_riskLevel - 1) {
                return;
            }

            RiskLevelIcons[m_riskLevel - 1].StartIconEffect();
        }

        public void SetRiskLevelFillAmount(float fillAmount) {
            if (RiskLevelSlider != null) {
                RiskLevelSlider.value = fillAmount;
            }
        }

        public void ResetRiskLevelFillAmount() {
            if (RiskLevelSlider != null) {
                RiskLevelSlider.value = 0f;
            }
        }

        public void SetMaxRiskLevelFillAmount() {
            if (RiskLevelSlider != null) {
                RiskLevelSlider.value = 1f;
            }
        }

        /// <summary>
        /// One icon per level up to the rounded constant; a constant of 5.0 gives five icons
        /// numbered 1 to 5.
        /// </summary>
        void CreateRiskLevelIcons() {
            float defaultStageRiskLevelMax = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX);
            int maxValue = Mathf.RoundToInt(defaultStageRiskLevelMax);
            RiskLevelIcons = new RiskLevelIcon[maxValue];
            for (int i = 0; i < maxValue; i++) {
                RiskLevelIcon icon = ResourceManager.Instantiate<RiskLevelIcon>(IconPrefab, RiskLevelIconGroup);
                if (icon != null) {
                    icon.localScale = Vector3.one;
                    icon.SetNumber(i + 1);
                    RiskLevelIcons[i] = icon;
                }
            }
        }

        /// <summary>
        /// Blinks the icon at index m_riskLevel, which is the next level, the same one named in the
        /// warning text. Nothing blinks once every level is reached.
        /// </summary>
        void StartBlinkRiskLevelIcon() {
            if (RiskLevelIcons.Length > m_riskLevel && RiskLevelIcons[m_riskLevel] != null) {
                RiskLevelIcons[m_riskLevel].StartIconEffect();
            }
        }

        /// <summary>
        /// With m_riskLevel 2, icons 0 and 1 become active with red numbers and the rest stay
        /// inactive with white numbers.
        /// </summary>
        void RefreshGreyScaleRiskLevelIcons() {
            for (int i = 0; i < RiskLevelIcons.Length; i++) {
                if (i < m_riskLevel) {
                    RiskLevelIcons[i].Activate();
                    RiskLevelIcons[i].SetRedNumber();
                } else {
                    RiskLevelIcons[i].Deactivate();
                    RiskLevelIcons[i].SetWhiteNumber();
                }
            }
        }

        public void SetEliteAppearRate(float fillAmount) {
            if (AppearRateProgressbar != null) {
                AppearRateProgressbar.SetFillAmount(fillAmount);
            }
        }

        public void ResetEliteAppearRate() {
            if (AppearRateProgressbar != null) {
                AppearRateProgressbar.SetFillAmount(0f);
            }
        }

        public void SetMaxEliteAppearRate() {
            if (AppearRateProgressbar != null) {
                AppearRateProgressbar.SetFillAmount(1f);
            }
        }

        public void SetStageElapsedTime(float elapsedTime) {
            if (GameElapsedTimeText != null) {
                string timeString = elapsedTime.ToTimeString();
                GameElapsedTimeText.SetText(timeString);
            }
        }

        public void ResetStageElapsedTime() {
            if (GameElapsedTimeText != null) {
                // Shows a zero time in the same format as SetStageElapsedTime.
                string timeString = ValueTypeEx.ToTimeString(0);
                GameElapsedTimeText.SetText(timeString);
            }
        }

        public void SetMaxElapsedTime() {
            if (GameElapsedTimeText != null) {
                GameElapsedTimeText.SetText(JsonDataManager.FindStringClone("Max"));
            }
        }

        /// <summary>
        /// A difficulty above 0 is shown as its number, and 0 or below as NORMAL, inside a
        /// rich-text colour tag.
        /// </summary>
        public void RefreshDifficulty() {
            if (DifficultyText != null) {
                int difficulty = GameApp.data.stage.Difficulty;
                if (difficulty > 0) {
                    string assaultLevelText = $"ASSAULT LEVEL <color=#F8BF24>{difficulty}</color>";
                    DifficultyText.SetText(assaultLevelText);
                } else {
                    string assaultLevelText = $"ASSAULT LEVEL <color=#F8BF24>NORMAL</color>";
                    DifficultyText.SetText(assaultLevelText);
                }
            }
        }

        public void RefreshStage() {
            if (StageNameText != null) {
                string stageName = StringGetter.GetStageName(GameApp.data.stage.CurrentStageName);
                StageNameText.SetText(stageName);
            }
        }
    }
}
