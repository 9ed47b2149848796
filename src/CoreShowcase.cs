/*
 * Runs a single core-selection pedestal. At start it spawns in developer mode, despawns once the
 * reward has been taken, or stays dormant with light, sensor and collider off until its spawn
 * animation ends. Operating it while grounded sends CORE_SHOWCASE_OPERATE, plays the select pose,
 * reports the reward mission as successful, and after DelayToOpenUI opens the SelectCore dialog
 * with the core type and three candidate TIDs. Closing the dialog unlocks input, plays the gain
 * effect, clears the core type and broadcasts CORE_SHOWCASE_OPERATED, which marks every showcase
 * not yet operated as used.
 */
using System.Collections;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix {
    public class CoreShowcase : MapObject {
        public float DelayToOpenUI = 1f;
        public CoreTypes CoreType;

        public XSpriteAnimator AcquireCore;
        public UnityEngine.Experimental.Rendering.Universal.Light2D PointLight;

        /// <summary>
        /// When true, the showcase spawns at start whatever the saved reward progress says.
        /// </summary>
        public bool IsDeveloper;

        protected override void OnStart() {
            base.OnStart();

            if (IsDeveloper) {
                Spawn();
            } else {
                // Once the reward has been taken the showcase is removed; otherwise it waits
                // dormant until spawned.
                if (GameApp.data.progress.IsGetReward) {
                    Despawn();
                } else {
                    Deactivate();
                }
            }
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.CORE_SHOWCASE_OPERATED, OnOperatedAnotherShowcase);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.CORE_SHOWCASE_OPERATED, OnOperatedAnotherShowcase);
        }

        private void Deactivate() {
            if (PointLight != null) {
                PointLight.gameObject.SetActive(false);
            }

            if (m_sensor != null) {
                m_sensor.gameObject.SetActive(false);
            }

            if (m_boxCollider2D != null) {
                m_boxCollider2D.enabled = false;
            }
        }

        // 스폰 애니메이션이 끝나면 반응하게 됨.
        public override void OnAnimatorSpawnStateExit() {
            // Visuals are refreshed from whatever core type is set when spawning ends; then the
            // sensor and collider are enabled so the player can interact.
            RefreshPointLightColor();
            RefreshCoreAnimatorParameter();
            StartAcqireCoreHitEffect();

            if (m_sensor != null) {
                m_sensor.gameObject.SetActive(true);
            }

            if (m_boxCollider2D != null) {
                m_boxCollider2D.enabled = true;
            }
        }

        public override bool TryOperate(PlayerCharacter player) {
            if (base.TryOperate(player)) {
                // Operation is refused in midair even when the base checks pass.
                if (player.collisionController.IsGrounded) {
                    return true;
                }
            }

            return false;
        }

        public override void Operate() {
            // The flag is set before the dialog delay starts, so repeated triggers during the
            // delay do nothing.
            if (!m_isOperated) {
                base.Operate();

                m_isOperated = true;
                GlobalEvent<CoreTypes>.Send(GlobalEventType.CORE_SHOWCASE_OPERATE, CoreType);

                CharacterManager.playerCharacter.PlayerAnimator.SelectCoreAnimation();

                // StartOpenDialog skips the coroutine when the object is inactive in the
                // hierarchy, because Unity cannot start coroutines on inactive objects.
                StartOpenDialog(DelayToOpenUI);
                GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.Reward);
            }
        }

        public override void Operated() {
            // Operated only acts once m_isOperated is set; it then clears the core type, so the
            // light turns off and the animator gets the None code.
            if (m_isOperated) {
                base.Operated();
                ResetCoreType();
                RefreshPointLightColor();
                RefreshCoreAnimatorParameter();
            }
        }

        public override void OnFollowPlayerPoint() {
            // Input locked here is unlocked again in OnClosedDialog.
            GameOption.LockCharacterInput();
        }

        public void SetCoreType(int coreTypeTID) {
            // Converts an integer TID into the CoreTypes value with the same integer code.
            CoreType = coreTypeTID.IntToEnum32<CoreTypes>();
        }

        public void SetCoreType(CoreTypes coreType) {
            CoreType = coreType;
        }

        public void ResetCoreType() {
            CoreType = CoreTypes.None;
        }

        private void OnOperatedAnotherShowcase() {
            // Showcases not yet operated set the flag first because Operated does nothing without
            // it; the one that sent the event is already operated and is skipped.
            if (!IsOperated) {
                m_isOperated = true;
                Operated();
            }
        }

        private void RefreshPointLightColor() {
            if (PointLight != null) {
                // A set core type lights the pedestal in that type's emission color; None hides
                // the light.
                if (CoreType != CoreTypes.None) {
                    PointLight.gameObject.SetActive(true);
                    PointLight.color = ColorEx.ToEmissionColor(CoreType);
                } else {
                    PointLight.gameObject.SetActive(false);
                }
            }
        }

        private void RefreshCoreAnimatorParameter() {
            if (AcquireCore != null) {
                // The animator's CoreType float receives the enum's integer code, so None and each
                // core type select different animation blends.
                int coreTypeCode = CoreType.Enum32ToInt();
                AcquireCore.xAnimator.UpdateAnimatorFloat("CoreType", coreTypeCode);
            }
        }

        private void StartAcqireCoreHitEffect() {
            // The hit flash plays only when a core is actually assigned.
            if (CoreType != CoreTypes.None) {
                AcquireCore.xRenderer.StartHitEffect(0.2f);
            }
        }

        private void StartOpenDialog(float delayTime) {
            if (ActiveInHierarchy) {
                StartCoroutine(ProcessOpenDialog(delayTime));
            }
        }

        protected IEnumerator ProcessOpenDialog(float delayTime) {
            yield return new WaitForSeconds(delayTime);

            OpenDialog();
        }

        protected virtual void OpenDialog() {
            var dialog = DialogManager.Get(DialogNames.SelectCore);
            if (dialog != null) {
                // The dialog's Setup receives the current core type first, then the candidate TID
                // array.
                var objs = new object[] { CoreType, PickCoreCandidates() };
                dialog.Open();
                dialog.Setup(objs);
                dialog.SetClosedCallback(OnClosedDialog);
            }
        }

        private void OnClosedDialog() {
            GameOption.UnlockCharacterInput();
            OnAddCore();
        }

        private int[] PickCoreCandidates() {
            // Always requests three candidates for the current core type.
            return CoreEx.PickCoreCandidates(CoreType, 3);
        }

        protected void OnAddCore() {
            m_isOperated = true;

            // PlayGainCoreAnimation runs before Operated because Operated resets CoreType to None,
            // and the FX index is derived from CoreType.
            DespawnSensorInteractions();
            PlayGainCoreAnimation();

            Operated();
            GlobalEvent.Send(GlobalEventType.CORE_SHOWCASE_OPERATED);
        }

        private void PlayGainCoreAnimation() {
            if (CharacterManager.playerCharacter != null) {
                CharacterManager.playerCharacter.PlayerAnimator.GainCoreAnimation();
                // The FX index is the core type's integer code minus one, so code 1 selects the
                // first GetCore effect.
                CharacterManager.playerCharacter.FXController.SpawnFXWithIndex(CharacterFXTypes.GetCore, CoreType.Enum32ToInt() - 1);
            }
        }
    }
}
