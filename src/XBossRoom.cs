/*
 * Base for boss rooms that stages the boss fight around cinematics and an optional talk box.
 * StartBattle plays a spawn cinematic that starts the wave and then marks the battle started, or,
 * when a talk box can be set up, an appear cinematic that starts the wave and then opens the talk
 * box through a hook subclasses fill in. On the boss-died event it turns the camera black and
 * white, may slow time, spawns the parts prefab and makes the player immune.
 */
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.ProCamera;
using ObmeRix.UI;

namespace ObmeRix
{
    public class XBossRoom : XRoom
    {
        /// <summary>
        /// The boss wave is the first entry of Waves; it is null when there are no waves or when
        /// the first one is not a BossWave.
        /// </summary>
        public BossWave BossWave
        {
            get
            {
                if (Waves == null || Waves.Length == 0)
                {
                    return null;
                }

                return Waves[0] as BossWave;
            }
        }

        public NpcNames TalkCharacterName;
        public TutorialNames TutorialName;
        public float BlackAndWhiteCameraDuration = 1.5f;
        /// <summary>
        /// When set, StartBattle returns at once, so neither cinematic plays and the wave is not
        /// started from here.
        /// </summary>
        public bool BlockCinematicOnStartStage;
        public GameObject PrefabParts;
        public Transform PointParts;
        public XEvent OnOpenTalkBox;
        public XEvent OnCloseTalkBox;

        #region Battle

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }

        protected virtual void OnBossCharacterDied(BossCharacter bossCharacter)
        {
            ActivateBlackNWhiteCamera();
            DoSlowmotionOnBossDied();
            SpawnPartsOnBossDespawned();
            SetPlayerImmunity();
        }

        public override void StartBattle()
        {
            if (BlockCinematicOnStartStage)
            {
                return;
            }

            // TrySetupTalkBox both chooses the branch and prepares the talk box, so the appear
            // cinematic can open it without setting it up again.
            if (TrySetupTalkBox())
            {
                PlayStartBattleCinematicWithTalkbox();
            }
            else
            {
                PlayStartBattleCinematicWithoutTalkbox();
            }
        }

        private void PlayStartBattleCinematicWithoutTalkbox()
        {
            CinematicInfo cinematicInfo = CinematicInfo.SpawnBossCinematic();
            cinematicInfo.OnStartCallback += StartWave;
            cinematicInfo.OnEndCallback += StartedBattle;
            // StartedBattle already activates the section, so on this path it is activated again
            // right after; both run when the cinematic ends.
            cinematicInfo.OnEndCallback += ActivateSection;
            XMainCamera.Instance.PlayCinematic(cinematicInfo);
        }

        /// <summary>
        /// Does not call base.StartedBattle; instead it resets the camera offset, readies the boss
        /// wave, activates the section and sends the boss battle start event.
        /// </summary>
        public override void StartedBattle()
        {
            XCameraManager.Instance.ApplyDefaultOffset();

            if (BossWave != null)
            {
                BossWave.SetBattleReady();
            }

            ActivateSection();
            SendGlobalEventOnBossBattleStart();
        }

        public override void EndBattle()
        {
            base.EndBattle();

            // Completes TutorialName once; later battles then find it complete, which switches the
            // talk box setup to TutorialNames.None.
            if (!GameApp.data.tutorial.IsComplete(TutorialName))
            {
                GameApp.data.tutorial.Complete(TutorialName);
            }
        }
        #endregion

        #region Boss Died
        protected void ActivateBlackNWhiteCamera()
        {
            XCameraManager.Instance.ActivateBlackNWhiteCamera(BlackAndWhiteCameraDuration);
        }

        protected void DoSlowmotionOnBossDied()
        {
            // TrySlowMotion gates the call, so slow motion is skipped when the time manager
            // declines the BossDie type.
            if (XTimeManager.Instance.TrySlowMotion(SlowDownTypes.BossDie))
            {
                XTimeManager.Instance.DoSlowMotion(SlowDownTypes.BossDie);
            }
        }

        protected void SpawnPartsOnBossDespawned()
        {
            if (PrefabParts != null)
            {
                if (PointParts != null)
                {
                    ResourceManager.Instantiate(PrefabParts, PointParts.position);
                }
                else
                {
                    ResourceManager.Instantiate(PrefabParts, position);
                }
            }
        }

        protected void SetPlayerImmunity()
        {
            if (CharacterManager.playerCharacter != null)
            {
                CharacterManager.playerCharacter.buffSystem.Add(BuffNames.PermanentalImmunity);
            }
        }

        protected void EnterBattleBoundaries()
        {
            if (XCameraManager.Instance != null)
            {
                XCameraManager.Instance.EnterCustomBoundaries();
            }
        }

        protected bool TrySetupTalkBox()
        {
            // All three must hold: a boss wave with a spawned character and a talk character other
            // than None; otherwise this returns false and StartBattle plays the spawn cinematic
            // without a talk box.
            if (BossWave != null &&
                BossWave.SpawnedCharacter != null &&
                TalkCharacterName != NpcNames.None)
            {
                if (!GameApp.data.tutorial.IsComplete(TutorialName))
                {
                    return UITalkBox.Instance.Setup(TalkCharacterName, TutorialName);
                }
                else
                {
                    return UITalkBox.Instance.Setup(TalkCharacterName, TutorialNames.None);
                }
            }

            return false;
        }

        /// <summary>
        /// Empty hooks: the subclass decides how the talk box opens and what happens after it
        /// closes.
        /// </summary>
        protected virtual void OpenTalkBoxOnBossSpawned()
        {
        }

        protected virtual void OnCloseTalkBoxOnBossSpawned()
        {
        }

        protected void OpenTalkBoxWithDrone()
        {
            if (BossWave.SpawnedCharacter != null)
            {
                if (!GameApp.data.tutorial.IsComplete(TutorialName))
                {
                    if (UITalkBox.Instance.Setup(TalkCharacterName, TutorialName))
                    {
                        UITalkBox.Instance.Open();
                        UITalkBox.Instance.OnCloseCallback = OnCloseTalkBoxWithDrone;
                        return;
                    }
                }
                else if (UITalkBox.Instance.Setup(TalkCharacterName, TutorialNames.None))
                {
                    UITalkBox.Instance.Open();
                    UITalkBox.Instance.OnCloseCallback = OnCloseTalkBoxWithDrone;
                    return;
                }

                // Reached when the talk box could not be set up, so the close handler still runs
                // and the drone sequence continues without dialogue.
                OnCloseTalkBoxWithDrone();
            }
        }

        protected virtual void OnCloseTalkBoxWithDrone()
        {
        }

        protected void PlayStartBattleCinematicWithTalkbox()
        {
            CinematicInfo cinematicInfo = CinematicInfo.AppearCinematic();
            // The wave starts as the cinematic begins, so it is already running when the talk box
            // opens at the cinematic's end.
            cinematicInfo.OnStartCallback += StartWave;
            cinematicInfo.OnEndCallback += OpenTalkBoxOnBossSpawned;
            XMainCamera.Instance.PlayCinematic(cinematicInfo);
        }

        protected void PlayDisappearCinematic(bool isLinkedHUD)
        {
            CinematicInfo cinematicInfo = CinematicInfo.DisappearCinematic();

            cinematicInfo.CinematicDuration = 0.0f;
            cinematicInfo.IsLinkedHUD = isLinkedHUD;
            XMainCamera.Instance.PlayCinematic(cinematicInfo);
        }
        #endregion
    }
}
