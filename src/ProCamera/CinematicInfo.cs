/*
 * Describes one letterbox cinematic and plays it. The fields hold the timings, bar heights, HUD
 * link and start and end callbacks, the static factories build the presets, and ProceeCinematics
 * runs the sequence on a UICinematicsLetterBox. The sequence is: delay, start callback, tween to
 * TargetAmount, hold, tween to EndAmount, end callback, then PlayingCoroutine is cleared.
 * Camera2DCinematicsPro starts the coroutine, stores its handle in PlayingCoroutine and appends
 * its own end handler to OnEndCallback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ObmeRix.UI;

namespace ObmeRix.ProCamera
{
    [Serializable]
    public class CinematicInfo
    {
        /// <summary>
        /// Letterbox height that most presets use as TargetAmount or EndAmount; any amount a preset
        /// leaves unset stays 0.
        /// </summary>
        private const float CINEMATIC_HEIGHT = 180f;

        public enum CinematicTypes
        {
            Custom,

            Appear,
            Disappear,

            StartStage,
            SpawnPlayer,
            SpawnBoss,
            Reward,
            DieMidBoss,
            DieBoss,
        }

        public CinematicTypes Type;

        /// <summary>
        /// Seconds. DelayTime is waited before the start callback. TweenDuration is used for both
        /// the in and out tweens. CinematicDuration is the hold between them.
        /// </summary>
        public float DelayTime;
        public float TweenDuration;
        public float CinematicDuration;

        /// <summary>
        /// Letterbox heights at the start, after the in tween, and after the out tween.
        /// </summary>
        public float StartAmount;
        public float TargetAmount;
        public float EndAmount;

        /// <summary>
        /// When true, Camera2DCinematicsPro hides the HUD on start and shows it at the end, unless
        /// AppearType is Disappear.
        /// </summary>
        public bool IsLinkedHUD;
        public HUDCanvas.AppearTypes AppearType;

        public UnityAction OnStartCallback;
        public UnityAction OnEndCallback;

        /// <summary>
        /// Set by Camera2DCinematicsPro and cleared when the sequence ends or is stopped;
        /// StopCinematics acts only while it is non-null.
        /// </summary>
        public Coroutine PlayingCoroutine;

        /// <summary>
        /// Grows the bars from 0 to 180 over 0.5 s and holds for 0.5 s. The bars then stay at 180,
        /// because EndAmount equals TargetAmount. Input is locked for the whole 1.5 s and unlocked
        /// at the end.
        /// </summary>
        public static CinematicInfo EnterStageCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.Custom,

                TweenDuration = 0.5f,
                CinematicDuration = 0.5f,
                TargetAmount = CINEMATIC_HEIGHT,
                EndAmount = CINEMATIC_HEIGHT,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        /// <summary>
        /// Leaves the bars at 180 and has no end callback, so input stays locked.
        /// DisappearCinematic is the counterpart: it starts from 180 and unlocks input.
        /// </summary>
        public static CinematicInfo AppearCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.Appear,
                AppearType = HUDCanvas.AppearTypes.Disappear,

                TweenDuration = 0.5f,
                CinematicDuration = 0.5f,
                TargetAmount = CINEMATIC_HEIGHT,
                EndAmount = CINEMATIC_HEIGHT,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = null,
            };
        }

        /// <summary>
        /// Starts at 180 with TargetAmount and EndAmount left at 0, so the bars shrink to 0 in 0.25
        /// s and stay there. It has no start callback and only unlocks input at the end.
        /// </summary>
        public static CinematicInfo DisappearCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.Disappear,
                AppearType = HUDCanvas.AppearTypes.Appear,

                TweenDuration = 0.25f,
                CinematicDuration = 0.5f,
                StartAmount = CINEMATIC_HEIGHT,

                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        /// <summary>
        /// Runs 8 s in total: a 2 s delay, a 2 s tween to 180, a 2 s hold, and a 2 s tween back to
        /// EndAmount 0.
        /// </summary>
        public static CinematicInfo StartStageCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.StartStage,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                DelayTime = 2f,
                TweenDuration = 2f,
                CinematicDuration = 2f,
                TargetAmount = CINEMATIC_HEIGHT,

                IsLinkedHUD = true,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        /// <summary>
        /// StartAmount is read from Screen.height when this factory runs. At 1080 pixels the bars
        /// start at 540, shrink to 180 after the 1 s delay, then go to 0, for 7 s in total.
        /// </summary>
        public static CinematicInfo SpawnPlayerCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.SpawnPlayer,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                DelayTime = 1f,
                TweenDuration = 2f,
                CinematicDuration = 2f,
                StartAmount = Screen.height * 0.5f,
                TargetAmount = CINEMATIC_HEIGHT,

                IsLinkedHUD = true,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        /// <summary>
        /// Uses 1 s each for the delay, the tween in, the hold and the tween out, 4 s in total.
        /// </summary>
        public static CinematicInfo SpawnBossCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.SpawnBoss,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                DelayTime = 1f,
                TweenDuration = 1f,
                CinematicDuration = 1f,
                TargetAmount = CINEMATIC_HEIGHT,

                IsLinkedHUD = true,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        public static CinematicInfo RewardCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.Reward,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                DelayTime = 2f,
                TweenDuration = 2f,
                CinematicDuration = 2f,
                TargetAmount = CINEMATIC_HEIGHT,

                IsLinkedHUD = true,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        /// <summary>
        /// No delay and no HUD link: 2 s in, a 2.6 s hold and 2 s out, 6.6 s in total.
        /// DieBossCinematic uses the same timings.
        /// </summary>
        public static CinematicInfo DieMidBossCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.DieMidBoss,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                TweenDuration = 2f,
                CinematicDuration = 2.6f,
                TargetAmount = CINEMATIC_HEIGHT,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        public static CinematicInfo DieBossCinematic()
        {
            return new CinematicInfo()
            {
                Type = CinematicTypes.DieBoss,
                AppearType = HUDCanvas.AppearTypes.AppearAndDisappear,

                TweenDuration = 2f,
                CinematicDuration = 2.6f,
                TargetAmount = CINEMATIC_HEIGHT,

                OnStartCallback = GameOption.LockCharacterInput,
                OnEndCallback = GameOption.UnlockCharacterInput,
            };
        }

        public IEnumerator ProceeCinematics(UICinematicsLetterBox letterBox)
        {
            // Set at once, before any delay, so the bars show StartAmount from the first frame.
            letterBox.SetHeight(StartAmount);

            // A zero value skips the yield, so that step adds no frame of waiting; the same check
            // guards each wait below.
            if (Mathf.Approximately(0f, DelayTime) == false)
            {
                yield return new WaitForSeconds(DelayTime);
            }

            // 시네마틱 이벤트 - Start
            CallStartCallback();

            letterBox.EndMove();
            letterBox.StartMove(TargetAmount, TweenDuration);

            if (Mathf.Approximately(0f, TweenDuration) == false)
            {
                yield return new WaitForSeconds(TweenDuration);
            }

            if (Mathf.Approximately(0f, CinematicDuration) == false)
            {
                yield return new WaitForSeconds(CinematicDuration);
            }

            letterBox.EndMove();
            letterBox.StartMove(EndAmount, TweenDuration);

            if (Mathf.Approximately(0f, TweenDuration) == false)
            {
                yield return new WaitForSeconds(TweenDuration);
            }

            // 시네마틱 이벤트 - End
            CallEndCallback();

            // Cleared after the end callback, so the callbacks still see the handle set. A stopped
            // run never reaches this line, and Camera2DCinematicsPro clears the handle in that
            // case.
            PlayingCoroutine = null;
        }

        /// <summary>
        /// Null-checked because presets may leave a callback unset; for example, DisappearCinematic
        /// has no start callback.
        /// </summary>
        private void CallStartCallback()
        {
            if (OnStartCallback != null)
            {
                OnStartCallback.Invoke();
            }
        }

        private void CallEndCallback()
        {
            if (OnEndCallback != null)
            {
                OnEndCallback.Invoke();
            }
        }
    }
}
