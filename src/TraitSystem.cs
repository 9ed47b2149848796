/*
 * Keeps a character's buffs and passives in step with the traits recorded in the player's preset.
 * Initialize applies each preset trait once. After that, two global events drive changes: a preset
 * swap removes the old trait's abilities and adds the new one's, and a level-up applies a preset
 * trait's abilities again at the new level. Each entry point first loads the trait's data into
 * m_traitData, and the buff and passive helpers then read that field. The helpers must therefore
 * run only after the field has been set to a non-null value.
 */
using System;
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix
{
    public class TraitSystem : XBehaviour
    {
        // 컴포넌트: 소유자 캐릭터
        public PlayerCharacter Owner;

        /// <summary>
        /// Trait data loaded by the latest AddTrait, RemoveTrait or UpgradeTrait call. The buff and
        /// passive helpers read it from here instead of taking it as an argument.
        /// </summary>
        CharacterTraitData m_traitData;

        // 이벤트 함수

        #region 이벤트 함수

        protected override void RegisterGlobalEvent()
        {
            // Base registration runs first, then both trait events are registered.
            // UnregisterGlobalEvent mirrors these pairs so the same handlers are detached from the
            // same event types.
            base.RegisterGlobalEvent();

            GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_TRAIT_SET_IN_PRISET,
                OnPlayerTraitSetInPreset);
            GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_TRAIT_LEVEL_UP,
                OnPlayerTraitLevelUp);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_TRAIT_SET_IN_PRISET,
                OnPlayerTraitSetInPreset);
            GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_TRAIT_LEVEL_UP,
                OnPlayerTraitLevelUp);
        }

        /// <summary>
        /// Removal comes before addition, so an ability shared by both traits ends up present at
        /// the new trait's level. For example, if the old and new traits both list buff X, X is
        /// removed and then added again.
        /// </summary>
        void OnPlayerTraitSetInPreset(int prevTraitTID, int newTraitTID)
        {
            // 특성 삭제
            RemoveTrait(prevTraitTID);
            // 특성 추가
            AddTrait(newTraitTID);
        }

        /// <summary>
        /// Level-ups for traits not recorded in the preset are ignored, because only preset traits
        /// have their abilities applied to the owner.
        /// </summary>
        void OnPlayerTraitLevelUp(int traitTID, int traitLevel)
        {
            // 프리셋에 특성이 기록되어 있는 경우
            if (GameApp.data.trait.ContainsTraitInPreset(traitTID))
            {
                // 강화된 특성 능력 설정
                UpgradeTrait(traitTID, traitLevel);
            }
        }

        #endregion 이벤트 함수

        // 초기화: 프리로드 데이터 Get
        public void Initialize()
        {
            // A null result means there is nothing to apply. Each returned TID goes through
            // AddTrait, which skips TIDs that have no player trait entry or no trait data.
            int[] traits = GameApp.data.trait.GetAllTraitInPreset();

            if (traits != null)
            {
                for (int i = 0; i < traits.Length; i++)
                {
                    AddTrait(traits[i]);
                }
            }
        }

        // 특성 추가
        void AddTrait(int traitTID)
        {
            XCharacterTrait xTrait = GameApp.data.trait.Find(traitTID);
            if (xTrait != null)
            {
                // The level comes from the player's trait record here, while UpgradeTrait takes
                // its level from the level-up event.
                int level = xTrait.Level;
                m_traitData = JsonDataManager.FindTraitDataClone(traitTID);
                // Missing trait data returns silently and leaves m_traitData null until the next
                // load.
                if (m_traitData == null)
                {
                    return;
                }

                TraitNames names = BitConvert.IntToEnum32<TraitNames>(traitTID);

                LogInfo("캐릭터 특성을 추가합니다. {0}, Level: {1}",
                    LogString.ToLogString(names), level);

                AddTraitBuff(level);
                AddTraitPassive(level);
            }
        }

        // 특성 삭제
        void RemoveTrait(int TID)
        {
            // Unlike the add paths, a missing entry here is logged as an error before returning.
            // No player trait lookup is done, so removal depends only on the trait data.
            m_traitData = JsonDataManager.FindTraitDataClone(TID);
            if (m_traitData == null)
            {
                Log.Error("기어 TID가 올바르지 않습니다. TID:{0}", TID);
                return;
            }

            TraitNames names = BitConvert.IntToEnum32<TraitNames>(TID);

            LogInfo("캐릭터 특성을 삭제합니다. {0}",
                LogString.ToLogString(names));

            // 특성의 버프 능력 삭제
            RemoveTraitBuff();

            // 특성의 패시브 능력 삭제
            RemoveTraitPassive();
        }

        // 특성 갱신
        void UpgradeTrait(int TID, int traitLevel)
        {
            m_traitData = JsonDataManager.FindTraitDataClone(TID);
            if (m_traitData == null)
            {
                return;
            }

            TraitNames names = BitConvert.IntToEnum32<TraitNames>(TID);

            LogInfo("캐릭터 특성을 갱신합니다. {0}, Level: {1}",
                LogString.ToLogString(names), traitLevel);

            // Buffs are applied before passives, in the same order as AddTrait. Abilities already
            // on the owner take the Replace branch, so their level is overwritten.
            AddTraitBuff(traitLevel);
            AddTraitPassive(traitLevel);
        }

        // 패시브 추가
        void AddTraitPassive(int level)
        {
            if (m_traitData.Passives == null)
            {
                return;
            }

            if (m_traitData.Passives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < m_traitData.Passives.Length; i++)
            {
                // Entries equal to None are skipped. Every other passive is added if absent or
                // replaced if present, so a second call with a new level overwrites the passive
                // rather than adding a duplicate.
                if (m_traitData.Passives[i] != PassiveNames.None)
                {
                    // 패시브 추가
                    if (Owner.passiveSystem.ContainsKey(m_traitData.Passives[i]) == false)
                    {
                        Owner.passiveSystem.Add(m_traitData.Passives[i],
                            1, level);
                    }
                    // 패시브 교체
                    else
                    {
                        Owner.passiveSystem.Replace(m_traitData.Passives[i],
                            1, level);
                    }
                }
            }
        }

        // 버프 추가
        void AddTraitBuff(int level)
        {
            if (m_traitData.Buffs == null)
            {
                return;
            }

            if (m_traitData.Buffs.Length == 0)
            {
                return;
            }

            for (int i = 0; i < m_traitData.Buffs.Length; i++)
            {
                if (m_traitData.Buffs[i] != BuffNames.None)
                {
                    // 버프 추가
                    if (Owner.buffSystem.ContainsKey(m_traitData.Buffs[i]) == false)
                    {
                        // Both branches pass 1 and the level. The only difference is whether the
                        // buff was already on the owner.
                        Owner.buffSystem.Add(m_traitData.Buffs[i],
                            1, level);
                    }
                    // 버프 교체
                    else
                    {
                        Owner.buffSystem.Replace(m_traitData.Buffs[i],
                            1, level);
                    }
                }
            }
        }

        // 패시브 능력 삭제
        void RemoveTraitPassive()
        {
            if (m_traitData.Passives == null)
            {
                return;
            }

            if (m_traitData.Passives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < m_traitData.Passives.Length; i++)
            {
                if (m_traitData.Passives[i] != PassiveNames.None)
                {
                    // Only passives currently on the owner are removed, so removing a trait whose
                    // abilities were never applied changes nothing.
                    if (Owner.passiveSystem.ContainsKey(m_traitData.Passives[i]))
                    {
                        // 기준 패시브 능력 삭제
                        Owner.passiveSystem.Remove(m_traitData.Passives[i]);
                    }
                }
            }
        }

        // 버프 능력 삭제
        void RemoveTraitBuff()
        {
            if (m_traitData.Buffs == null)
            {
                return;
            }

            if (m_traitData.Buffs.Length == 0)
            {
                return;
            }

            for (int i = 0; i < m_traitData.Buffs.Length; i++)
            {
                if (m_traitData.Buffs[i] != BuffNames.None)
                {
                    // Buffs follow the same rule: a buff that is not on the owner is skipped
                    // rather than removed.
                    if (Owner.buffSystem.ContainsKey(m_traitData.Buffs[i]))
                    {
                        // 기준 버프 능력 삭제
                        Owner.buffSystem.Remove(m_traitData.Buffs[i]);
                    }
                }
            }
        }

        void LogInfo(string format, params object[] args)
        {
            // Sends the message under the trait log category, so trait messages can be told apart
            // from other logs.
            AssetManager.LogInfo(LogInfoTypes.Trait, format, args);
        }

        void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Trait, format, args);
        }
    }
}
