/*
 * Core (skill) helpers for damage math, value display and random picks. Damage is a hitmark's base
 * Damage plus level and grade bonuses read from its data. The value builders look up the player's
 * owned core to override grade and level, then concatenate buff and passive values. The candidate
 * pickers shuffle core data first, then filter it against the player's owned cores in GameApp.data
 * and, for buff prerequisites, the player character's buff system, so their results change from
 * call to call.
 */
using System.Collections.Generic;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    public static class CoreEx
    {
        /// <summary>
        /// 한계 돌파한 핵심별 피해량 계산
        /// </summary>
        public static int CalculateCoreDamageValue(int hitmarkTID, int grade, int level)
        {
            // A TID of 0 short-circuits to 0 without a data lookup. A hitmark whose linked core is
            // None also yields 0, not its base damage.
            if (hitmarkTID == 0)
            {
                return 0;
            }

            HitmarkData hitmark = JsonDataManager.FindHitmarkDataClone(hitmarkTID);
            CoreNames coreName = hitmark.LinkedCore;

            int damage = 0;
            if (coreName != CoreNames.None)
            {
                CoreData coreData = JsonDataManager.FindCoreDataClone(coreName);
                float plusDamage = 0.0f;
                // If the linked core has no data record, the bonus stays 0 and only the hitmark's
                // base Damage is returned.
                if (coreData != null)
                {
                    // The level bonus is one LevelAddDamage for each level above 1. Level 0 or
                    // below adds nothing.
                    if (level > 0)
                    {
                        plusDamage += hitmark.LevelAddDamage * (level - 1);
                    }

                    // Grade bonuses are summed from index 1 up to grade - 1, so index 0 is never
                    // read and grade 1 or lower adds nothing. Example: Damage 10, LevelAddDamage
                    // 2, level 3, grade 3, GradeAddDamages[1] = 5 and [2] = 7 gives 10 + round(4 +
                    // 5 + 7) = 26.
                    for (int i = 1; i < grade; i++)
                    {
                        plusDamage += hitmark.GradeAddDamages[i];
                    }
                }

                // The fractional bonus is rounded once, after summing, not per term.
                damage = hitmark.Damage + Mathf.RoundToInt(plusDamage);
            }

            return damage;
        }

        /// <summary>
        /// 한계 돌파한 핵심별 피해량 계산
        /// </summary>
        public static int CalculateCoreDamageValue(HitmarkNames hitmarkName, int grade, int level)
        {
            int hitmarkTID = BitConvert.Enum32ToInt(hitmarkName);
            return CalculateCoreDamageValue(hitmarkTID, grade, level);
        }

        /// <summary>
        /// 한계 다음 등급의 핵심별 피해량 [이전, 이후] 계산
        /// </summary>
        public static int[] CalculateCoreDamageValueWithNext(int hitmarkTID, int grade, int level)
        {
            // Both entries start at 0, so a TID of 0 returns [0, 0].
            int[] damages = new int[2];
            if (hitmarkTID == 0)
            {
                return damages;
            }

            HitmarkData hitmark = JsonDataManager.FindHitmarkDataClone(hitmarkTID);
            CoreData coreData = JsonDataManager.FindCoreDataClone(hitmark.LinkedCore);
            float cur = 0.0f;
            float nex = 0.0f;
            if (coreData != null)
            {
                for (int i = 1; i < grade; i++)
                {
                    cur += hitmark.GradeAddDamages[i];
                    nex += hitmark.GradeAddDamages[i];
                }

                // Example with LevelAddDamage 2 and level 3: cur gets 2 * 2 = 4 and the next value
                // gets 2 * 3 = 6, so the pair differs by one LevelAddDamage before rounding. The
                // next-level term is added without the level > 0 check.
                if (level > 0)
                {
                    cur += (hitmark.LevelAddDamage * (level - 1));
                }

                // The next value counts the same grade bonuses plus the level bonuses of the next
                // level (level steps).
                nex += hitmark.LevelAddDamage * level;
            }

            // With no core data, both entries are just the base Damage.
            damages[0] = (hitmark.Damage + Mathf.RoundToInt(cur));
            damages[1] = (hitmark.Damage + Mathf.RoundToInt(nex));

            return damages;
        }

        /// <summary>
        /// 한계 다음 등급의 핵심별 피해량 [이전, 이후] 계산
        /// </summary>
        public static int[] CalculateCoreDamageValueWithNext(HitmarkNames hitmarkName, int grade, int level)
        {
            int hitmarkTID = BitConvert.Enum32ToInt(hitmarkName);
            return CalculateCoreDamageValueWithNext(hitmarkTID, grade, level);
        }

        /// <summary>
        /// 핵심 이름, 등급 이름과 선택 여부에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(CoreNames coreName, Grades gradeName, bool isSelected)
        {
            // Returns an empty array, never null, for None or for a core with no data.
            var list = new List<float>();
            if (coreName == CoreNames.None)
            {
                return list.ToArray();
            }

            CoreData coreData = JsonDataManager.FindCoreDataClone(coreName);
            if (coreData == null)
            {
                return list.ToArray();
            }

            // The grade argument is only a fallback. If the player owns this core, its stored
            // Grade replaces it, and the level becomes the owned Level, or Level + 1 when
            // isSelected.
            int grade = BitConvert.Enum32ToInt(gradeName);
            int level = 1;
            // Without loaded game data or ownership, values use the given grade at level 1.
            if (GameApp.data != null && GameApp.data.core.ContainsKey(coreName))
            {
                XCore core = GameApp.data.core.Find(coreName);
                grade = core.Grade;

                level = isSelected ? core.Level + 1 : core.Level;
            }

            // Buff values precede passive values here, the reverse of the trait and weapon
            // builders.
            float[] buffs = GetBuffValues(coreData, grade, level);
            float[] passives = GetPassiveValues(coreData, grade, level);

            if (buffs != null && buffs.Length > 0)
            {
                list.AddRange(buffs);
            }

            if (passives != null && passives.Length > 0)
            {
                list.AddRange(passives);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 패시브 값 배열 반환
        /// </summary>
        private static float[] GetPassiveValues(CoreData coreData, int grade, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < coreData.Passives.Length; i++)
            {
                if (coreData.Passives[i] != PassiveNames.None)
                {
                    float[] values = PassiveEx.GetPassiveValuesForString(coreData.Passives[i], grade, level);
                    if (values != null && values.Length > 0)
                    {
                        list.AddRange(values);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 버프 값 배열 반환
        /// </summary>
        private static float[] GetBuffValues(CoreData coreData, int grade, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < coreData.Buffs.Length; i++)
            {
                if (coreData.Buffs[i] != BuffNames.None)
                {
                    float[] times = BuffEx.GetBuffTimeValues(coreData.Buffs[i], level);
                    float dmg = BuffEx.GetBuffDamage(coreData.Buffs[i], grade, level);
                    float[] stats = BuffEx.GetBuffStatValuesToString(coreData.Buffs[i], grade, level);

                    if (dmg != 0)
                    {
                        list.Add(dmg);
                    }

                    if (times != null)
                    {
                        // Time values are kept only when the buff also contributed damage or stat
                        // values, so a buff with only durations adds nothing.
                        if (dmg != 0 || stats != null)
                        {
                            list.AddRange(times);
                        }
                    }

                    if (stats != null)
                    {
                        list.AddRange(stats);
                    }
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// 코어 후보 추출
        /// </summary>
        public static int[] PickCoreCandidates(CoreTypes coreType, int candidateCount)
        {
            var candidates = new List<int>();
            // Shuffling before filtering decides which cores survive the cap of two attack-method
            // cores, so the attackers offered vary per call.
            CoreData[] corePicks = Shuffle(JsonDataManager.FindCoreDataCloneWithType(coreType));

            int attackCount = 0;
            for (int i = 0; i < corePicks.Length; i++)
            {
                CoreData corePick = corePicks[i];
                // Skips blocked cores, cores whose prerequisite cores are not owned in sufficient
                // number, and cores whose required buff is absent on the player.
                if (corePick.IsBlock ||
                    CheckCoreConditions(corePick.ConditionCores, corePick.ConditionCoreCount) == false ||
                    CheckBuffCondition(corePick.ConditionBuff) == false)
                {
                    continue;
                }

                XCore findDevelopWeapon = null;
                // For owned cores, a MaxLevel of 0 or below means no cap; otherwise an owned Level
                // at or above MaxLevel excludes the core. Example: with MaxLevel 5, Level 5 is
                // dropped and Level 4 stays.
                if (GameApp.data.core.ContainsKey(corePick.TID))
                {
                    findDevelopWeapon = GameApp.data.core.Find(corePick.TID);

                    // 보유 개수를 초과 하면 뽑지 않음
                    if (0 < corePick.MaxLevel && corePick.MaxLevel <= findDevelopWeapon.Level)
                    {
                        continue;
                    }
                }

                // 공격 방식이 존재하면 최대 2개까지만 추가
                if (corePicks[i].CoreAttackMethod != CoreAttackMethods.None)
                {
                    if (attackCount == 2)
                    {
                        continue;
                    }
                    attackCount++;
                }

                candidates.Add(corePicks[i].TID);
            }

            // The second pass keeps the first candidateCount survivors in shuffled order. A count
            // of 0 or less yields an empty array, and a larger count returns all survivors.
            int[] values = candidates.ToArray();
            candidates.Clear();

            for (int i = 0; i < values.Length; i++)
            {
                int weaponTID = values[i];
                if (candidates.Count < candidateCount)
                {
                    candidates.Add(weaponTID);
                }
                else
                {
                    break;
                }
            }
            return candidates.ToArray();
        }

        /// <summary>
        /// 핵심 강화 후보 추출
        /// </summary>
        public static int[] PickUpgradeCoreCandidates(CoreTypes coreType)
        {
            // Collects owned cores of the given type that can still level up, where MaxLevel 0 or
            // below counts as uncapped. Cores with no data are skipped, and the rest are returned
            // shuffled.
            var deck = new Deck<int>();
            CoreData coreData = null;

            for (int i = 0; i < GameApp.data.core.CoreCount; i++)
            {
                XCore findCore = GameApp.data.core.Cores[i];

                coreData = JsonDataManager.FindCoreDataClone(findCore.TID);
                if (coreData != null)
                {
                    if (coreData.MaxLevel <= 0 || findCore.Level < coreData.MaxLevel)
                    {
                        if (findCore.GetCoreType() == coreType)
                        {
                            deck.Add(findCore.TID);
                        }
                    }
                }
            }

            deck.Shuffle();
            return deck.ToArray();
        }

        /// <summary>
        /// 코어 섞기
        /// </summary>
        private static CoreData[] Shuffle(CoreData[] values)
        {
            // Copies the array into a Deck to use Deck.Shuffle, then returns the deck's contents
            // as an array.
            var deck = new Deck<CoreData>();
            deck.Set(values);
            deck.Shuffle();
            return deck.ToArray();
        }

        private static bool CheckCoreConditions(CoreNames[] conditions, int containsMinCount)
        {
            // No prerequisites, whether null or an empty list, always passes.
            if (conditions == null)
            {
                return true;
            }

            if (conditions.Length == 0)
            {
                return true;
            }

            // Counts how many listed cores the player owns, so a duplicate entry counts twice.
            // Example: conditions [A, B, C] with A and C owned and containsMinCount 2 passes. A
            // minimum of 0 or less always passes.
            int findCount = 0;
            for (int i = 0; i < conditions.Length; i++)
            {
                if (GameApp.data.core.ContainsKey(conditions[i]))
                {
                    findCount++;
                }
            }

            return findCount >= containsMinCount;
        }

        private static bool CheckBuffCondition(BuffNames conditionBuff)
        {
            if (conditionBuff == BuffNames.None)
            {
                return true;
            }

            // A required buff with no player character fails rather than passing.
            if (CharacterManager.playerCharacter == null)
            {
                return false;
            }

            return CharacterManager.playerCharacter.buffSystem.ContainsKey(conditionBuff);
        }
    }
}
