/*
 * Holds one row of passive-effect configuration. A row covers what triggers the effect (attack
 * methods, layers, character types, conditions, timing), which condition it checks and how
 * charging works. It also covers what the effect applies or releases: stacks, buffs, hitmarks,
 * animations and drops. List columns arrive as raw strings in the underscore-suffixed fields and
 * become typed arrays only when ParseData runs, which also derives TID from Name and builds
 * Offset. ParseData must therefore run after loading and before GetKey or the arrays are relied
 * on. Clone then yields a shallow copy of the parsed values.
 */
using System;
using UnityEngine;

namespace ObmeRix.Data
{
    /// <summary>
    /// [Serializable] with public fields lets Unity serialize every field of the row, the raw
    /// string columns included.
    /// </summary>
    [Serializable]
    public class PassiveData : IData<int>
    {
        /// <summary>
        /// Key for this row; ParseData overwrites it from Name, so a loaded value does not survive
        /// parsing.
        /// </summary>
        public int TID;
        public PassiveNames Name;
        public WeaponNames Weapon;
        public GearNames Gear;
        public CoreTypes CoreType;

        public bool IsLevelUp;

        /// <summary>
        /// This and the other array fields start as one-element arrays from the constructor and are
        /// replaced in ParseData from the matching underscore-suffixed string columns.
        /// </summary>
        public PassiveTriggerAttackMethods[] TriggerAttackMethods;
        public GameMasks TriggerAttackerLayer;
        public GameMasks TriggerTargetLayer;
        public CharacterTypes[] TriggerTargetCharacters;

        public CharacterTypes TriggerAttackerCharacter;

        public CurrencyNames TriggerCurrency;

        public PassiveTriggerConditions[] TriggerConditions;

        public PassiveTriggerTime TriggerTime;
        public int TriggerAttackOrder;
        public int TriggetDamageIndex;

        public int TriggerIgnoreDamageIndex;

        public PassiveConditionTypes Condition;

        public bool UseInverseCondition;

        public int AllowedLevelConditionValue;
        public float ConditionValue;
        public float ConditionAddValue;

        public HitmarkNames[] ConditionHitmarks;
        public BuffNames[] ConditionOwnerBuffs;
        public BuffNames[] ConditionTargetBuffs;

        public FVNames ConditionTargetFV;
        public StackNames ConditionOwnerStack;
        public StackNames ConditionTargetStack;

        public bool IsConditionMaxStack;

        public bool UseCharge;
        public bool UseChargeText;
        public float ChargeTime;
        public float AddChargeTime;
        public int ChargeMaxCount;
        public string ChargeFX;

        public FVNames AppliedOwnerFV;
        public FVNames AppliedTargetFV;
        public CharacterAttackTypes CharacterAttack1;

        public HitmarkNames[] ChangeHitmark1;
        public string ChangedAnimation1;

        public CharacterAttackTypes CharacterAttack2;
        public HitmarkNames[] ChangeHitmark2;
        public string ChangedAnimation2;

        public StackNames AppliedOwnerStack;
        public StackNames AppliedTargetStack;
        public StackNames RemoveTargetStack;
        public int StackCount;

        public BuffNames[] AppliedOwnerBuffs;
        public BuffNames[] AppliedTargetBuffs;
        public BuffNames[] ReleaseOwnerBuffs;
        public BuffNames[] ReleaseTargetBuffs;

        public BlinkNames AppliedOwnerBlink;

        public AttackEntityTypes AttackEntityType;
        public HitmarkNames AppliedHitmarkName;
        public bool TargetVitalOffset;
        /// <summary>
        /// Built in ParseData as (OffsetX, OffsetY, 0); OffsetX and OffsetY are the loaded columns
        /// and are read nowhere else in this class.
        /// </summary>
        public Vector3 Offset;
        public float OffsetX;
        public float OffsetY;
        public AttackMethods AppliedAttackMethod;

        public DropObjectTypes DropObjectType;
        public CurrencyNames DropCurrency;
        public int DropObjectCount;
        public int DropObjectAddCount;
        public int DropObjectValue;
        public int DropObjectAddValue;

        public string DamageFX;

        /// <summary>
        /// Raw text columns for the array fields above; ParseData reads them, and of these only
        /// ChangeHitmark1_ and ChangeHitmark2_ are carried over by Clone.
        /// </summary>
        public string TriggerTargetCharacter_;
        public string TriggerAttackMethod_;
        public string TriggerCondition_;
        public string ConditionHitmark_;
        public string ConditionOwnerBuff_;
        public string ConditionTargetBuff_;

        public string ChangeHitmark1_;
        public string ChangeHitmark2_;

        public string AppliedOwnerBuff_;
        public string AppliedTargetBuff_;
        public string ReleaseOwnerBuff_;
        public string ReleaseTargetBuff_;

        /// <summary>
        /// Gives every array field a one-element array holding the enum's default value, so the
        /// arrays are non-null even on an instance that is never parsed.
        /// </summary>
        public PassiveData()
        {
            TriggerTargetCharacters = new CharacterTypes[1];
            TriggerAttackMethods = new PassiveTriggerAttackMethods[1];
            ChangeHitmark1 = new HitmarkNames[1];
            ChangeHitmark2 = new HitmarkNames[1];
            TriggerConditions = new PassiveTriggerConditions[1];
            ConditionHitmarks = new HitmarkNames[1];
            ConditionOwnerBuffs = new BuffNames[1];
            ConditionTargetBuffs = new BuffNames[1];
            AppliedOwnerBuffs = new BuffNames[1];
            AppliedTargetBuffs = new BuffNames[1];
            ReleaseOwnerBuffs = new BuffNames[1];
            ReleaseTargetBuffs = new BuffNames[1];
        }

        /// <summary>
        /// Returns TID, which reflects Name only after ParseData has run.
        /// </summary>
        public int GetKey()
        {
            return TID;
        }

        /// <summary>
        /// Converts loaded columns into runtime form; run it once per row after the raw fields are
        /// filled, because GetKey depends on the TID it sets.
        /// </summary>
        public void ParseData()
        {
            TID = BitConvert.Enum32ToInt(Name);

            // Each conversion gets a fresh one-element array as its second argument, and the
            // result replaces the constructor's array; the twelve calls pair one to one with the
            // twelve string columns.
            TriggerTargetCharacters = DataConverter.ToEnumArray(TriggerTargetCharacter_, new CharacterTypes[1]);
            TriggerAttackMethods = DataConverter.ToEnumArray(TriggerAttackMethod_, new PassiveTriggerAttackMethods[1]);
            ChangeHitmark1 = DataConverter.ToEnumArray(ChangeHitmark1_, new HitmarkNames[1]);
            ChangeHitmark2 = DataConverter.ToEnumArray(ChangeHitmark2_, new HitmarkNames[1]);
            TriggerConditions = DataConverter.ToEnumArray(TriggerCondition_, new PassiveTriggerConditions[1]);
            ConditionHitmarks = DataConverter.ToEnumArray(ConditionHitmark_, new HitmarkNames[1]);
            ConditionOwnerBuffs = DataConverter.ToEnumArray(ConditionOwnerBuff_, new BuffNames[1]);
            ConditionTargetBuffs = DataConverter.ToEnumArray(ConditionTargetBuff_, new BuffNames[1]);
            AppliedOwnerBuffs = DataConverter.ToEnumArray(AppliedOwnerBuff_, new BuffNames[1]);
            AppliedTargetBuffs = DataConverter.ToEnumArray(AppliedTargetBuff_, new BuffNames[1]);
            ReleaseOwnerBuffs = DataConverter.ToEnumArray(ReleaseOwnerBuff_, new BuffNames[1]);
            ReleaseTargetBuffs = DataConverter.ToEnumArray(ReleaseTargetBuff_, new BuffNames[1]);

            // Offset is a Vector3 field, so Set changes the stored value in place; z is always 0,
            // e.g. OffsetX 1.5 and OffsetY -0.5 give (1.5, -0.5, 0).
            Offset.Set(OffsetX, OffsetY, 0f);
        }

        /// <summary>
        /// Copies field by field: arrays are shared by reference with the source, TID and Offset
        /// come across already built, and OffsetX, OffsetY and the raw string columns other than
        /// ChangeHitmark1_ and ChangeHitmark2_ are left unset on the clone.
        /// </summary>
        public PassiveData Clone()
        {
            var clone = new PassiveData
            {
                TID = TID,
                Name = Name,
                Weapon = Weapon,
                Gear = Gear,
                CoreType = CoreType,
                IsLevelUp = IsLevelUp,

                TriggerAttackMethods = TriggerAttackMethods,
                TriggerAttackerLayer = TriggerAttackerLayer,
                TriggerTargetLayer = TriggerTargetLayer,
                TriggerTargetCharacters = TriggerTargetCharacters,

                TriggerAttackerCharacter = TriggerAttackerCharacter,

                TriggerCurrency = TriggerCurrency,
                TriggerConditions = TriggerConditions,
                TriggerTime = TriggerTime,
                TriggerAttackOrder = TriggerAttackOrder,
                TriggetDamageIndex = TriggetDamageIndex,
                TriggerIgnoreDamageIndex = TriggerIgnoreDamageIndex,
                Condition = Condition,
                UseInverseCondition = UseInverseCondition,
                AllowedLevelConditionValue = AllowedLevelConditionValue,
                ConditionValue = ConditionValue,
                ConditionAddValue = ConditionAddValue,
                ConditionHitmarks = ConditionHitmarks,
                ConditionOwnerBuffs = ConditionOwnerBuffs,
                ConditionTargetBuffs = ConditionTargetBuffs,
                ConditionTargetFV = ConditionTargetFV,
                ConditionOwnerStack = ConditionOwnerStack,
                ConditionTargetStack = ConditionTargetStack,
                IsConditionMaxStack = IsConditionMaxStack,

                UseCharge = UseCharge,
                UseChargeText = UseChargeText,
                ChargeTime = ChargeTime,
                AddChargeTime = AddChargeTime,
                ChargeMaxCount = ChargeMaxCount,
                ChargeFX = ChargeFX,
                AppliedOwnerFV = AppliedOwnerFV,
                AppliedTargetFV = AppliedTargetFV,
                CharacterAttack1 = CharacterAttack1,
                ChangeHitmark1 = ChangeHitmark1,
                ChangeHitmark1_ = ChangeHitmark1_,
                ChangedAnimation1 = ChangedAnimation1,
                CharacterAttack2 = CharacterAttack2,
                ChangeHitmark2 = ChangeHitmark2,
                ChangeHitmark2_ = ChangeHitmark2_,
                ChangedAnimation2 = ChangedAnimation2,

                AppliedOwnerStack = AppliedOwnerStack,
                AppliedTargetStack = AppliedTargetStack,
                RemoveTargetStack = RemoveTargetStack,
                StackCount = StackCount,

                AppliedOwnerBuffs = AppliedOwnerBuffs,
                AppliedTargetBuffs = AppliedTargetBuffs,
                ReleaseOwnerBuffs = ReleaseOwnerBuffs,
                ReleaseTargetBuffs = ReleaseTargetBuffs,

                AppliedOwnerBlink = AppliedOwnerBlink,

                AttackEntityType = AttackEntityType,
                AppliedHitmarkName = AppliedHitmarkName,
                AppliedAttackMethod = AppliedAttackMethod,
                TargetVitalOffset = TargetVitalOffset,
                Offset = Offset,

                DropObjectType = DropObjectType,
                DropCurrency = DropCurrency,
                DropObjectCount = DropObjectCount,
                DropObjectAddCount = DropObjectAddCount,
                DropObjectValue = DropObjectValue,
                DropObjectAddValue = DropObjectAddValue,

                DamageFX = DamageFX,
            };

            return clone;
        }

        /// <summary>
        /// Computed on every read from AppliedHitmarkName with the same conversion ParseData uses
        /// for TID, so it needs no parsing step and follows later changes to the name.
        /// </summary>
        public int AppliedHitmarkTID { get { return BitConvert.Enum32ToInt(AppliedHitmarkName); } }
    }
}
