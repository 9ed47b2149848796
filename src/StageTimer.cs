/*
 * Tracks time spent in a stage to raise the risk level and keeps the stage risk HUD up to date;
 * stages flagged for it instead just advance to the next stage after a wait. On STAGE_STARTED it
 * loads the stage asset, restores the saved elapsed time and starts a fixed-update coroutine. That
 * coroutine adds fixedDeltaTime while character input is unlocked and levels up once elapsed time
 * passes the threshold. RISK_LEVEL_CHANGED stops the timer and restarts it with the new level's
 * data. STAGE_ENDED stops it, writes elapsed time back to stage data, adds in-game play time to
 * statistics and records a clear time on the final stage.
 */
using System.Collections;
using UnityEngine;


namespace ObmeRix
{
    public class StageTimer : XBehaviour
    {
        public ObmeRix.UI.HUDStageRisk HUD;

        /// <summary>
        /// Clone of the current risk level's settings; its TimeToNextLevel seeds m_timeToNextLevel.
        /// </summary>
        private ObmeRix.Data.RiskLevelData m_data;
        /// <summary>
        /// Seconds accumulated toward the next risk level. The value is saved to stage data at
        /// stage end and restored at stage start, so it carries across stages. It is reset to zero
        /// on each level up.
        /// </summary>
        private float m_elapsedTimeInStage;
        /// <summary>
        /// Holds Time.time when an in-game stage started, or 0 for any other stage; a value of 0
        /// makes AddGameElapsedTime record nothing.
        /// </summary>
        private float m_startTimeInGame;

        private int m_countDown;

        private float m_timeToNextLevel;
        private float m_progressBarRatio;

        private Coroutine m_coroutineRiskLevelTimer;

        private StageAsset m_stageAsset;


        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
            GlobalEvent.Register(GlobalEventType.STAGE_ENDED, OnStageEnded);
            GlobalEvent.Register(GlobalEventType.RISK_LEVEL_CHANGED, OnRiskLevelChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
            GlobalEvent.Unregister(GlobalEventType.STAGE_ENDED, OnStageEnded);
            GlobalEvent.Unregister(GlobalEventType.RISK_LEVEL_CHANGED, OnRiskLevelChanged);
        }

        private void OnStageStarted()
        {
            LoadStageAsset();

            // Stages using the auto next-scene timer only schedule the move here and then return
            // below, so they never run the risk timer.
            if (m_stageAsset != null && m_stageAsset.Data.UseAutoNextSceneTimer)
            {
                StartTimerToNextScene(m_stageAsset.Data.AutoNextSceneWaitTime);
            }

            if (m_stageAsset == null)
            {
                return;
            }

            if (m_stageAsset.Data.UseAutoNextSceneTimer)
            {
                return;
            }

            RegisterStartTimeInGame(m_stageAsset);

            // Restores the elapsed time that RegisterElapsedTime saved at the end of the previous
            // stage.
            m_elapsedTimeInStage = GameApp.data.stage.ElapsedTime;

            if (CheckStartTimer())
            {
                LoadRiskLevelData();
                SetupTimeToNextLevel();
                StartTimerByStageType();
            }
            else
            {
                RefreshRiskLevelFillAmount();
            }
        }

        private void OnStageEnded()
        {
            // The timer is stopped first so the elapsed time saved below can no longer change.
            StopRiskLevelTimer();
            AddGameElapsedTime();
            RegisterElapsedTime();
            RegisterClearTime();
        }

        private void OnRiskLevelChanged()
        {
            // Stopping before a possible restart keeps only one timer coroutine tied to
            // m_coroutineRiskLevelTimer.
            StopRiskLevelTimer();

            if (CheckStartTimer())
            {
                LoadRiskLevelData();
                StartTimerByStageType();
            }
            else
            {
                RefreshRiskLevelFillAmount();
            }
        }

        private void RegisterStartTimeInGame(StageAsset m_stageAsset)
        {
            if (m_stageAsset.CheckIngameStage())
            {
                m_startTimeInGame = Time.time;
            }
            else
            {
                m_startTimeInGame = 0;
            }
        }

        private void AddGameElapsedTime()
        {
            // A start time of 0 marks a stage that is not an in-game stage, so no play time is
            // added.
            if (!Mathf.Approximately(m_startTimeInGame, 0))
            {
                float elapsedTime = Time.time - m_startTimeInGame;
                GameApp.data.statistics.AddGameElapsedTime(elapsedTime);
            }
        }

        private void RegisterElapsedTime()
        {
            GameApp.data.stage.ElapsedTime = m_elapsedTimeInStage;
        }

        private void RegisterClearTime()
        {
            int currentTID = GameApp.data.stage.CurrentStageTID;
            int lastStageTID = ObmeRix.Data.JsonDataManager.FindGameConstantValueToInt(
                GameConstantNames.DEFAULT_GAME_CLEAR_STAGE_TID);
            // A clear time is recorded only when the stage that just ended matches the
            // DEFAULT_GAME_CLEAR_STAGE_TID game constant. It is keyed by the current weapon, the
            // difficulty and that stage.
            if (currentTID == lastStageTID)
            {
                int weaponTID = GameApp.data.weapon.CurrentWeaponTID;
                int difficulty = GameApp.data.stage.GetDifficulty();
                GameApp.data.statistics.RegisterClearTime(weaponTID, difficulty, lastStageTID);
            }
        }

        private void LoadStageAsset()
        {
            int currentStageTID = GameApp.data.stage.CurrentStageTID;
            m_stageAsset = ObmeRix.Data.AssetManager.GetStageAsset(currentStageTID);
        }

        private void SetupTimeToNextLevel()
        {
            m_timeToNextLevel = m_data.TimeToNextLevel;
            if (CharacterManager.playerCharacter != null)
            {
                float value = CharacterManager.playerCharacter.statSystem
                    .FindValue(StatNames.RiskLevelChargeSpeed);
                // The stat shortens the wait proportionally. For example, TimeToNextLevel 60 with
                // a charge speed of 0.25 gives 60 × 0.75 = 45 seconds, and a value of 0 leaves the
                // threshold unchanged.
                m_timeToNextLevel *= (1.0f - value);
            }
        }

        private bool CheckStartTimer()
        {
            // No timer runs once the battle is over or the risk level is at its maximum; in that
            // case callers only refresh the bar.
            if (GameApp.data.progress.IsBattleEnd)
            {
                return false;
            }

            if (GameApp.data.stage.CheckRiskLevelMax())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the Timer depending on the stage type.
        /// </summary>
        public void StartTimerByStageType()
        {
            if (m_stageAsset == null)
            {
                return;
            }

            // Stages flagged StopRiskLevelTimer never start the timer coroutine.
            if (!m_stageAsset.Data.StopRiskLevelTimer)
            {
                StartRiskLevelTimer();
            }
        }

        private void LoadRiskLevelData()
        {
            m_data = ObmeRix.Data.JsonDataManager.FindRiskLevelDataClone(GameApp.data.stage.RiskLevel);
            if (m_data == null)
            {
                Log.Error("StageTimer::LoadRiskLevelData() Failed to Load RiskLevelData. Risk Level:{0}",
                    GameApp.data.stage.RiskLevel);
            }
        }

        private void StartRiskLevelTimer()
        {
            if (!GameApp.data.stage.CheckRiskLevelMax())
            {
                m_coroutineRiskLevelTimer = StartCoroutine(ProcessRiskLevelTimer());
            }
        }

        public void StopRiskLevelTimer()
        {
            if (m_coroutineRiskLevelTimer != null)
            {
                StopCoroutine(m_coroutineRiskLevelTimer);
                m_coroutineRiskLevelTimer = null;
            }
        }

        private IEnumerator ProcessRiskLevelTimer()
        {
            var wait = new WaitForFixedUpdate();
            while (!GameApp.data.stage.CheckRiskLevelMax())
            {
                // The loop yields before adding time, so the first increment happens one physics
                // step after the timer starts.
                yield return wait;

                // While character input is locked, elapsed time is frozen but the loop keeps
                // polling every step.
                if (GameOption.IsLockCharacterInput)
                {
                    continue;
                }

                m_elapsedTimeInStage += Time.fixedDeltaTime;
                // Crossing the threshold resets elapsed time to 0 and raises the level. The loop
                // ends once CheckRiskLevelMax turns true.
                if (m_elapsedTimeInStage > m_timeToNextLevel)
                {
                    RiskLevelUp();
                }

                // Within the last 10 seconds the HUD shows a whole-second countdown rounded up;
                // for example, 7.2 seconds left shows 8.
                if (m_timeToNextLevel - m_elapsedTimeInStage < 10)
                {
                    m_countDown = Mathf.CeilToInt(m_timeToNextLevel - m_elapsedTimeInStage);
                    HUD.SetWarningCountdown(m_countDown);
                }
                else
                {
                    ResetWarningCountdown();
                }

                HUD.SetStageElapsedTime(m_elapsedTimeInStage);
                RefreshRiskLevelFillAmount();
            }

            ResetWarningCountdown();
            // Clearing the handle lets StopRiskLevelTimer skip a coroutine that has already
            // finished.
            m_coroutineRiskLevelTimer = null;
        }

        private void RiskLevelUp()
        {
            m_elapsedTimeInStage = 0;
            GameApp.data.stage.RiskLevelUp();
            LoadRiskLevelData();
        }

        private void RefreshRiskLevelFillAmount()
        {
            // The bar shows elapsed time divided by the threshold; for example, 15 of 45 seconds
            // gives about 0.33. An elapsed time of about zero shows an empty bar directly.
            if (!Mathf.Approximately(0, m_elapsedTimeInStage))
            {
                m_progressBarRatio = m_elapsedTimeInStage / m_timeToNextLevel;
            }
            else
            {
                m_progressBarRatio = 0;
            }

            if (HUD != null)
            {
                HUD.SetEliteAppearRate(m_progressBarRatio);
            }
        }

        private void ResetWarningCountdown()
        {
            if (HUD != null)
            {
                HUD.ResetWarningCountdown();
            }
        }

        public void StartTimerToNextScene(float delayTime)
        {
            StartCoroutine(ProcessAutoNextSceneTimer(delayTime));
        }

        private IEnumerator ProcessAutoNextSceneTimer(float delayTime)
        {
            // Even a zero delay waits until the end of the current frame before sending the move
            // command.
            if (Mathf.Approximately(0, delayTime))
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return new WaitForSeconds(delayTime);
            }

            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
        }
    }
}
