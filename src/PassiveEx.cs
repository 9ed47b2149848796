/*
 * Builds the numbers shown in a passive's description text from its data tables at a given grade
 * and level. GetPassiveValuesForString looks up the passive and appends values in a fixed order:
 * condition value, damages from its hitmarks and buffs, buff stat values, drop-object value and
 * count, hitmark buff probability, stack values and charge time. Helpers resolve hitmarks, buffs
 * and stacks through JsonDataManager and scale each base value by per-level and per-grade
 * increments. CalculateDamages hands the actual damage numbers to HitmarkCalculator and BuffEx.
 * Fractions such as probabilities, proportional damage and percent stats are multiplied by 100,
 * and zero values are mostly skipped, so the array's length varies with the data.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public static class PassiveEx {
        #region Methods

        /// <summary>
        /// Returns null for None and an empty array when the data lookup fails. Otherwise each
        /// value's position depends on which earlier groups were present, so reordering these
        /// appends changes what each index holds.
        /// </summary>
        public static float[] GetPassiveValuesForString(PassiveNames passiveName, int grade, int level) {
            if (passiveName == PassiveNames.None) {
                return null;
            }

            var data = JsonDataManager.FindPassiveDataClone(passiveName);

            List<float> values = new List<float>();
            if (data != null) {
                float conditionValue = GetPassiveConditionValue(data, grade, level);

                float[] appliedOwnerStack = GetPaissveStackValues(data.AppliedOwnerStack, data.StackCount, grade, level);
                float[] appliedTargetStack = GetPaissveStackValues(data.AppliedTargetStack, data.StackCount, grade, level);

                float[] damages = GetPassiveDamages(data, grade, level);
                float hitmarkBuffProbability = GetPassiveHitmarkBuffProbability(data);
                float[] statValues = GetPassiveStatValues(data, grade, level);
                float dropObject = GetPassiveDropObjectValue(data, grade, level);
                float dropObjectCount = GetPassiveDropObjectCount(data, grade, level);

                float chargeValue = GetPassiveChargeValue(data, level);


                // The condition value goes first when it has a per-level increment, and is
                // appended even if it is 0. Without an increment it is added later, after the drop
                // values, and only when nonzero.
                if (data.ConditionAddValue > 0) {
                    values.Add(conditionValue * 100);
                }

                if (damages != null && damages.Length > 0) {
                    values.AddRange(damages);
                }

                if (statValues != null && statValues.Length > 0) {
                    values.AddRange(statValues);
                }

                // Drop-object values of 1 or less are left out entirely.
                if (dropObject > 1) {
                    values.Add(dropObject);
                }

                if (dropObjectCount != 0) {
                    values.Add(dropObjectCount);
                }

                if (data.ConditionAddValue <= 0 && conditionValue != 0) {
                    values.Add(conditionValue * 100);
                }

                if (hitmarkBuffProbability != 0) {
                    values.Add(hitmarkBuffProbability * 100);
                }

                if (appliedOwnerStack != null && appliedOwnerStack.Length > 0) {
                    values.AddRange(appliedOwnerStack);
                }

                if (appliedTargetStack != null && appliedTargetStack.Length > 0) {
                    values.AddRange(appliedTargetStack);
                }

                if (chargeValue != 0) {
                    values.Add(chargeValue);
                }
            }

            return values.ToArray();
        }

        //패시브 조건 관련 JsonData값 키워드
        private static float GetPassiveConditionValue(PassiveData passiveData, int grade, int level) {
            if (passiveData.Condition != PassiveConditionTypes.None) {
                if (level > 1) {
                    return passiveData.ConditionValue + (passiveData.ConditionAddValue * (level - 1));
                } else {
                    return passiveData.ConditionValue;
                }
            }

            return 0;
        }

        //패시브의 충전시간
        public static float GetPassiveChargeValue(PassiveData passiveData, int level) {
            if (passiveData.UseCharge) {
                return passiveData.ChargeTime + (passiveData.AddChargeTime * (level - 1));
            }

            return 0;
        }

        //패시브 피해처리 계산
        private static float[] GetPassiveDamages(PassiveData passiveData, int grade, int level) {
            List<float> damages = new List<float>();
            float[] damage = GetPassiveHitmarkValues(passiveData.AppliedHitmarkName, grade, level);
            damages.AddRange(damage);

            for (int j = 0; j < passiveData.ChangeHitmark1.Length; j++) {
                damage = GetPassiveHitmarkValues(passiveData.ChangeHitmark1[j], grade, level);
                damages.AddRange(damage);
            }
            for (int j = 0; j < passiveData.ChangeHitmark2.Length; j++) {
                damage = GetPassiveHitmarkValues(passiveData.ChangeHitmark2[j], grade, level);
                damages.AddRange(damage);
            }

            if (passiveData.AppliedOwnerBuffs != null) {
                for (int i = 0; i < passiveData.AppliedOwnerBuffs.Length; i++) {
                    if (passiveData.AppliedOwnerBuffs[i] != BuffNames.None) {
                        var appliedBuff = JsonDataManager.FindBuffDataClone(passiveData.AppliedOwnerBuffs[i]);
                        if (appliedBuff != null) {
                            damage = GetPassiveHitmarkValues(appliedBuff.ActivateHitmark, grade, level);
                            damages.AddRange(damage);
                        }
                    }
                }
            }

            if (passiveData.AppliedTargetBuffs != null) {
                for (int i = 0; i < passiveData.AppliedTargetBuffs.Length; i++) {
                    if (passiveData.AppliedTargetBuffs[i] != BuffNames.None) {
                        var appliedBuff = JsonDataManager.FindBuffDataClone(passiveData.AppliedTargetBuffs[i]);
                        if (appliedBuff != null) {
                            damage = GetPassiveHitmarkValues(appliedBuff.ActivateHitmark, grade, level);
                            damages.AddRange(damage);
                        }
                    }
                }
            }

            return damages.ToArray();
        }

        // 히트마크 값 키워드 처리
        private static float[] GetPassiveHitmarkValues(HitmarkNames hitmarkName, int grade, int level) {
            List<float> values = new List<float>();

            if (hitmarkName != HitmarkNames.None) {
                var hitmark = JsonDataManager.FindHitmarkDataClone(hitmarkName);
                if (hitmark != null) {
                    float[] damage = CalculateDamages(hitmark, grade, level);
                    values.AddRange(damage);

                    if (hitmark.Duration > 0) {
                        LogInfo("{0}의 지속시간 {1}", LogString.ToLogString(hitmarkName), LogString.ToStatString(hitmark.Duration, 0));
                        values.Add(hitmark.Duration);
                    }

                    if (hitmark.ProportionalValue > 0) {
                        float proportionalValue = hitmark.ProportionalValue;
                        // Level 1 adds nothing, and each level above adds ProportionalAddValue.
                        // With a 0.1 base, a 0.02 increment and level 3, the value is 0.14,
                        // appended as 14.
                        if (level > 0) {
                            proportionalValue += hitmark.ProportionalAddValue * (level - 1);
                        }

                        proportionalValue *= 100f;
                        LogInfo("{0}의 비례피해 {1}, {2}", LogString.ToLogString(hitmarkName), LogString.ToLogString(hitmark.ProportionalHitmark), LogString.ToStatString(proportionalValue, 0));
                        values.Add(proportionalValue);
                    }
                }
            }

            return values.ToArray();
        }
        //히트마크가 걸리는 확률
        private static float GetPassiveHitmarkBuffProbability(PassiveData passiveData) {
            var hitmark = JsonDataManager.FindHitmarkDataClone(passiveData.AppliedHitmarkName);
            if (hitmark == null) {
                return 0;
            }

            if (hitmark.DamageBuff == BuffNames.None) {
                return 0;
            }

            var buff = JsonDataManager.FindBuffDataClone(hitmark.DamageBuff);
            if (buff == null) {
                return 0;
            }

            return buff.Probability;
        }
        //패시브 드랍오브젝트 관련
        private static float GetPassiveDropObjectCount(PassiveData passiveData, int grade, int level) {
            if (passiveData.DropObjectCount != 0) {
                float dropObject = 0;
                if (level > 1) {
                    dropObject = passiveData.DropObjectCount + passiveData.DropObjectAddCount * (level - 1);
                } else {
                    dropObject = passiveData.DropObjectCount;
                }

                return dropObject;
            }

            return 0;
        }
        /// <summary>
        /// Same level formula as the drop count, applied to the drop-object value.
        /// </summary>
        private static float GetPassiveDropObjectValue(PassiveData passiveData, int grade, int level) {
            if (passiveData.DropObjectValue != 0) {
                float dropObjectValue = 0;
                if (level > 1) {
                    dropObjectValue = passiveData.DropObjectValue + passiveData.DropObjectAddValue * (level - 1);
                } else {
                    dropObjectValue = passiveData.DropObjectValue;
                }

                return dropObjectValue;
            }

            return 0;
        }

        //패시브 스탯 처리 계산
        private static float[] GetPassiveStatValues(PassiveData passiveData, int grade, int level) {
            List<float> values = new List<float>();

            if (passiveData.AppliedOwnerBuffs != null) {
                for (int i = 0; i < passiveData.AppliedOwnerBuffs.Length; i++) {
                    if (passiveData.AppliedOwnerBuffs[i] != BuffNames.None) {
                        float[] tempValues = GetPassiveAppliedBuffValues(passiveData.AppliedOwnerBuffs[i], grade, level);
                        if (tempValues.Length > 0) {
                            values.AddRange(tempValues);
                        }
                    }
                }
            }

            if (passiveData.AppliedTargetBuffs != null) {
                for (int i = 0; i < passiveData.AppliedTargetBuffs.Length; i++) {
                    if (passiveData.AppliedTargetBuffs[i] != BuffNames.None) {
                        float[] tempValues = GetPassiveAppliedBuffValues(passiveData.AppliedTargetBuffs[i], grade, level);
                        if (tempValues.Length > 0) {
                            values.AddRange(tempValues);
                        }
                    }
                }
            }

            return values.ToArray();
        }

        //패시브에 연결된 버프의 스탯 값 처리
        private static float[] GetPassiveAppliedBuffValues(BuffNames buffName, int grade, int level) {
            List<float> values = new List<float>();

            var appliedBuff = JsonDataManager.FindBuffDataClone(buffName);
            if (appliedBuff != null) {
                if (appliedBuff.Time == BuffTimes.Duration || appliedBuff.Time == BuffTimes.Repetitive) {
                    float duration = appliedBuff.Duration + (appliedBuff.LevelDuration * (level - 1));
                    values.Add(duration);
                }

                for (int i = 0; i < appliedBuff.Stats.Length; i++) {
                    if (appliedBuff.Stats[i] != StatNames.None) {
                        // Default plus level and grade increments. Default 0.05, level value 0.01
                        // and grade value 0.02 at level 3 and grade 2 give 0.05 + 0.02 + 0.04 =
                        // 0.11, appended as 11 when the stat's form is Percent.
                        float addedValue = appliedBuff.DefaultValues[i];
                        if (level > 1) {
                            addedValue += appliedBuff.LevelValues[i] * (level - 1);
                        }

                        if (grade > 0) {
                            addedValue += appliedBuff.GradeValues[i] * grade;
                        }

                        var statData = JsonDataManager.FindStatDataClone(appliedBuff.Stats[i]);

                        // Values within floating-point tolerance of zero are dropped, so they take
                        // no slot in the text values.
                        if (!Mathf.Approximately(0f, addedValue)) {
                            LogInfo("String.Add BuffStat. {0}, {1}, {2}", LogString.ToLogString(buffName),
                                LogString.ToLogString(appliedBuff.Stats[i]), addedValue);

                            if (statData.Form == StatForm.Percent) {
                                values.Add(addedValue * 100f);
                            } else {
                                values.Add(addedValue);
                            }
                        }
                    }
                }
                if (appliedBuff.ActivateHitmark != HitmarkNames.None) {
                    var damageHitmark = JsonDataManager.FindHitmarkDataClone(appliedBuff.ActivateHitmark);
                    if (damageHitmark != null) {
                        float[] damage = CalculateDamages(damageHitmark, grade, level);
                        values.AddRange(damage);
                    }
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Appends the stack count passed in (if positive), then the stack's max count, its attack
        /// hitmark damages and its buff values. The count is added even when the stack lookup
        /// fails. The caller passes the passive's StackCount for both owner and target stacks.
        /// </summary>
        public static float[] GetPaissveStackValues(StackNames stackName, int addCount, int grade, int level) {
            List<float> values = new List<float>();

            if (stackName != StackNames.None) {
                var stackData = JsonDataManager.FindStackDataClone(stackName);

                if (addCount > 0) {
                    values.Add(addCount);
                }

                if (stackData != null) {
                    if (stackData.MaxCount > 0) {
                        values.Add(stackData.MaxCount);
                    }
                    if (stackData.AttackHitmark != HitmarkNames.None) {
                        var hitmark = JsonDataManager.FindHitmarkDataClone(stackData.AttackHitmark);
                        if (hitmark != null) {
                            float[] damage = CalculateDamages(hitmark, grade, level);
                            values.AddRange(damage);
                        }
                    }
                    if (stackData.Buff != BuffNames.None) {
                        float[] appliedValues = GetPassiveAppliedBuffValues(stackData.Buff, grade, level);
                        if (appliedValues != null && appliedValues.Length > 0) {
                            values.AddRange(appliedValues);
                        }
                    }
                }
            }

            return values.ToArray();
        }

        #endregion Methods

        //피해처리 계산
        private static float[] CalculateDamages(HitmarkData hitmarkData, int grade, int level) {
            List<float> damages = new List<float>();

            if (hitmarkData.Damage != 0) {
                float damage = HitmarkCalculator.CalculateDamage(hitmarkData.Name, grade, level);
                LogInfo("String.Add passive damage. {0}, {1}", LogString.ToLogString(hitmarkData.Name), damage);
                damages.Add(damage);
            }

            if (hitmarkData.DamageBuff != BuffNames.None) {
                float buffDamage = BuffEx.GetBuffDamage(hitmarkData.DamageBuff, grade, level);
                if (buffDamage != 0) {
                    LogInfo("String.Add passive [damage buff] damage. {0}, {1}, {2}", LogString.ToLogString(hitmarkData.Name), LogString.ToLogString(hitmarkData.DamageBuff), buffDamage);
                    damages.Add(buffDamage);
                }
            }

            return damages.ToArray();
        }

        /// <summary>
        /// Extension on int that converts a passive TID to its enum through BitConvert.IntToEnum32.
        /// </summary>
        public static PassiveNames ToPassiveName(this int passiveTID) {
            return BitConvert.IntToEnum32<PassiveNames>(passiveTID);
        }

        /// <summary>
        /// Logs under the String category, separate from the Passive category used by PassiveCharge
        /// and PassiveSystem.
        /// </summary>
        private static void LogInfo(string format, params object[] args) {
            AssetManager.LogInfo(LogInfoTypes.String, format, args);
        }
    }
}
