/*
 * A stage exit door that shows the reward its stage offers, unlocks once a core showcase or
 * treasure box is used, and on use records that reward and sends the player on. Operate plays the
 * door animation for the current character, clears the reward icons, saves the reward into stage
 * data and resets the door rewards in progress data. It also locks input and hides the player the
 * next frame. When the operate animation state exits, the door asks to move to the next stage or
 * to the bonus stage. A broken door stays locked and ignores reward events and reward settings.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class StageDoor : MapObject
    {
        public XAnimator CoreAnimator = null;
        public XSpriteRenderer CurrencyRenderer = null;

        /// <summary>
        /// Zero means no reward was set, and SetRewardInGameDataStage then writes nothing.
        /// </summary>
        private int m_rewardTID = 0;
        private DoorStageRewardTypes m_rewardType = DoorStageRewardTypes.Core;
        private bool m_isBroken = false;

        #region Register
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.CORE_SHOWCASE_OPERATED, OnStageRewardOperated);
            GlobalEvent.Register(GlobalEventType.TREASUREBOX_OPERATED, OnStageRewardOperated);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.CORE_SHOWCASE_OPERATED, OnStageRewardOperated);
            GlobalEvent.Unregister(GlobalEventType.TREASUREBOX_OPERATED, OnStageRewardOperated);
        }
        #endregion

        #region 보상 처리
        void OnStageRewardOperated()
        {
            if (m_isBroken == false)
            {
                Unlock();
            }
        }
        #endregion

        #region 동작 처리 (SetActive)
        public void SetBroken()
        {
            if (m_animator != null)
            {
                m_animator.Destroy();
            }

            // Lock runs before the flag is set, but the private enum overloads it uses to clear
            // the icons do not check the flag either way.
            Lock();
            m_isBroken = true;
        }

        public override void Lock()
        {
            base.Lock();

            if (m_sensor != null)
            {
                m_sensor.Lock();
            }

            // These calls resolve to the private enum overloads, which hide the currency sprite
            // and the core animator.
            SetCurrencyReward(CurrencyNames.None);
            SetCoreReward(CoreTypes.None);
        }

        public override void Unlock()
        {
            base.Unlock();
            LogInfo("스테이지 문을 잠금 해제합니다. {0}", ComponentEx.GetHierarchyPath(this));

            // 은빛 장막 걷기
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_UPDATE, BattleMissions.LockedDoor);
        }

        public override void Operate()
        {
            if (m_animator != null)
            {
                // The animator gets the last decimal digit of the character TID, so 1023 gives 3.
                int index = GameApp.data.character.CurrentCharacterTID % 10;

                m_animator.UpdateAnimatorFloat("Character", index);
                m_animator.Operate();
            }

            if (m_sensor != null)
            {
                m_sensor.DespawnInteraction();
                m_sensor.DespawnPriceInteraction();
            }

            m_isOperated = true;

            SetCurrencyReward(CurrencyNames.None);
            SetCoreReward(CoreTypes.None);

            SetRewardInGameDataStage();
            ResetDoorRewardInGameDataProgress();

            SpawnOperateSFX();
            // Input stays locked through the door animation; this class never unlocks it.
            GameOption.LockCharacterInput();

            // 은빛 장막 걷기 완료
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.LockedDoor);

            CoroutineNextFrame(DisablePlayerCharacterRenderer);
        }

        public override void OnAnimatorUnlockStateExit()
        {
            base.OnAnimatorUnlockStateExit();

            if (m_sensor != null)
            {
                m_sensor.Unlock();
            }
        }

        /// <summary>
        /// Base is not called here. Unless every door stage is cleared, the bonus stage is used.
        /// With all cleared, a stage asset whose CheckStageToDoor passes leads to the next stage
        /// and any other asset to the bonus stage; a missing asset sends no move command.
        /// </summary>
        public override void OnAnimatorOperateStateExit()
        {

            // 스테이지 목표가 모두 충족 되었는지 체크한다
            bool pass = GameApp.data.stage.CheckClearedAllDoorStage();

            // ! 스테이지 목표가 모두 충족 되지 않았다면
            if (pass == false)
            {
                MoveToBonusStage();
                return;
            }

            StageAsset stage = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
            if (stage != null)
            {
                if (stage.CheckStageToDoor())
                {
                    MoveToNextStage();
                }
                else
                {
                    MoveToBonusStage();
                }
            }
        }

        private void MoveToBonusStage()
        {
            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_BONUS_STAGE);
        }

        private void MoveToNextStage()
        {
            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
        }
        #endregion // 동작 처리 (SetActive)

        #region 보상 표시
        public void SetCoreReward(int rewardTID)
        {
            if (m_isBroken == false)
            {
                // SetCoreReward(coreType) binds to the private CoreTypes overload rather than back
                // to this int one, so there is no recursion.
                var coreType = rewardTID.IntToEnum32<CoreTypes>();

                SetCurrencyReward(CurrencyNames.None);
                SetCoreReward(coreType);

                // Setting a core reward clears the currency icon and setting a currency reward
                // clears the core icon, so the door shows one reward and remembers its TID and
                // kind.
                m_rewardTID = rewardTID;
                m_rewardType = DoorStageRewardTypes.Core;

                Log.Process("스테이지 문에 표시되는 코어를 설정한다. {0}", LogString.ToLogString(coreType));
            }
        }

        public void SetCurrencyReward(int rewardTID)
        {
            if (m_isBroken == false)
            {
                var currencyName = rewardTID.IntToEnum32<CurrencyNames>();

                SetCurrencyReward(currencyName);
                SetCoreReward(CoreTypes.None);

                m_rewardTID = rewardTID;
                m_rewardType = DoorStageRewardTypes.Currency;

                Log.Process("스테이지 문에 표시되는 재화를 설정한다. {0}", LogString.ToLogString(currencyName));
            }
        }

        private void SetCurrencyReward(CurrencyNames currencyName)
        {
            if (CurrencyRenderer == null)
            {
                return;
            }

            // None hides the icon. An empty texture name or a missing sprite leaves the renderer
            // shown with its previous sprite.
            if (currencyName == CurrencyNames.None)
            {
                CurrencyRenderer.SetActive(false);
                return;
            }

            CurrencyRenderer.SetActive(true);

            var textureName = SpriteEx.GetPixelCurrencyTextureName(currencyName);
            if (!string.IsNullOrEmpty(textureName))
            {
                var sprite = ResourceManager.LoadSprite(textureName);
                if (sprite != null)
                {
                    CurrencyRenderer.SetSprite(sprite);
                }
            }
        }

        private void SetCoreReward(CoreTypes coreType)
        {
            if (CoreAnimator == null)
            {
                return;
            }

            // CoreTypes.None hides the core animator; any other type is passed to its CoreType
            // parameter as an integer value.
            if (coreType == CoreTypes.None)
            {
                CoreAnimator.SetActive(false);
                return;
            }

            CoreAnimator.SetActive(true);

            var typeValue = coreType.Enum32ToInt();
            // 코어 타입 [파라미터]
            CoreAnimator.UpdateAnimatorFloat("CoreType", typeValue);
        }
        #endregion // 보상 표시

        #region GameData 처리
        private void SetRewardInGameDataStage()
        {
            // The type and TID are written only when a reward was set; otherwise stage data keeps
            // its earlier values.
            if (m_rewardTID != 0)
            {
                GameApp.data.stage.SetDoorStageRewardType(m_rewardType);   // 획득하여 있음
                GameApp.data.stage.SetDoorStageRewardTID(m_rewardTID);   // 획득하여 있음
            }
        }

        private void ResetDoorRewardInGameDataProgress()
        {
            // This runs after the reward has been copied into stage data.
            GameApp.data.progress.ResetDoorRewards();
        }
        #endregion // GameData 처리

        private void DisablePlayerCharacterRenderer()
        {
            if (CharacterManager.playerCharacter != null)
            {
                CharacterManager.playerCharacter.DisableRenderer();
            }
        }

        private static void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Stage, format, args);
        }
    }
}
