/*
 * Keeps a weapon's attack slots, as HitmarkNames arrays or single values per attack category, and
 * maps each hitmark to an AttackEntity component so callers can look up, start, stop, re-rate and
 * replace attacks by category and order. OnInit fills the hitmark-to-entity dictionary and finds
 * the owning Character. InitializeWeapon has to run after OnInit, because it only initializes
 * entities already in that dictionary, and it also primes the owner's ammo system. Start and stop
 * methods resolve a slot's hitmark through the dictionary and skip hitmarks that have no entity.
 * ChangeAttackEntity replaces a slot only when the priority check allows it, then moves the
 * cooldown progress bar and notifies the owner's ammo, attack, charge and skill systems where that
 * category needs it.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Component whose AttackEntity components are collected with GetComponentsInChildren, which
    /// searches this object and its children, and keyed by each entity's HitmarkName.
    /// </summary>
    public class WeaponEntity : XBehaviour
    {
        /// <summary>
        /// Used as the key for the weapon data lookup in LoadData, converted to WeaponTID, and
        /// printed in log messages.
        /// </summary>
        public WeaponNames WeaponName;
        public string WeaponNameString;

        /// <summary>
        /// May be assigned before OnInit; if it is still null there, OnInit looks for a Character
        /// among the parents. ChangeAttackEntity and the ammo setup read its subsystems.
        /// </summary>
        public Character Owner;

        /// <summary>
        /// In array slots the index is the "order" taken by the start and stop methods.
        /// ChangeAttackEntity replaces a slot's whole array rather than editing it.
        /// </summary>
        public HitmarkNames[] AirAttack;
        public HitmarkNames[] Attacks;
        public HitmarkNames[] ChangedAirAttack;
        public HitmarkNames[] ChangedAttack;

        /// <summary>
        /// Single-hitmark charge slots. HitmarkNames.None makes GetAttackEntity and
        /// InitializeDamageValue skip the slot.
        /// </summary>
        public HitmarkNames ChargeAttack;
        public HitmarkNames ChargeSwapAttack;
        public HitmarkNames ChargeMinAttack;
        public HitmarkNames ChargeMaxAttack;
        public HitmarkNames ChangedChargeAttack;
        public HitmarkNames ChangedChargeSwapAttack;
        public HitmarkNames[] ChangedChargeMinAttack;
        public HitmarkNames[] ChangedChargeMaxAttack;

        public HitmarkNames[] Skill;
        public HitmarkNames[] ChangedSkill;

        // 서브 무기
        public HitmarkNames[] SubWeapon;
        public HitmarkNames[] ChangedSubWeapon;
        public HitmarkNames[] DashAttack;
        public HitmarkNames[] ChangedDashAttack;
        public HitmarkNames[] ForceJumpAttack;
        public HitmarkNames[] DiveAttack;
        public HitmarkNames[] ParryingAttack;
        public HitmarkNames[] DyingAttack;

        protected WeaponData m_weaponData;
        /// <summary>
        /// Holds one entity per hitmark, filled in OnInit. Nearly every method looks hitmarks up
        /// here and silently skips any hitmark with no entry.
        /// </summary>
        protected Dictionary<HitmarkNames, AttackEntity> m_entities = new Dictionary<HitmarkNames, AttackEntity>();
        /// <summary>
        /// Added to the ChargeAttack entity's MaxCharge in GetChargeMaxAttackRate. It starts at 0
        /// and keeps its value until SetAdditionalMaxValue is called again.
        /// </summary>
        protected float m_additionalMaxValue;

        /// <summary>
        /// Integer id of WeaponName, produced by BitConvert.Enum32ToInt.
        /// </summary>
        public int WeaponTID => BitConvert.Enum32ToInt(WeaponName);

        public override void LoadData()
        {
            base.LoadData();

            // Stores a clone looked up by WeaponName, so this weapon's copy is separate from the
            // manager's entry.
            m_weaponData = JsonDataManager.FindWeaponDataClone(WeaponName);
        }

        /// <summary>
        /// Passes the attack type of one hitmark's entity to the owner's ammo system. It does
        /// nothing when there is no owner or no ammo system. GetAttackEntity returns null without
        /// logging for None and logs an error for hitmarks that have no entity.
        /// </summary>
        private void SetAttackEntityToAmmo(HitmarkNames hitmarkName)
        {
            if (Owner != null && Owner.ammoSystem != null)
            {
                AttackEntity attackEntity = GetAttackEntity(hitmarkName);
                if (attackEntity != null)
                {
                    CharacterAttackTypes attackType = attackEntity.GetAttackType();
                    // The comparison with 0 tests for the enum's zero value, which the warning
                    // reports as None; that type is never passed to the ammo system.
                    if (attackType != 0)
                    {
                        Owner.ammoSystem.Initialize(attackType);
                    }
                    else
                    {
                        LogWarning("Failed Initialize Ammo Entity. AttackType is None. Hitmark: {0}", LogString.ToLogString(hitmarkName));
                    }
                }
            }
        }

        /// <summary>
        /// Called with the newly assigned slot array after a successful ChangeAttackEntity, so the
        /// ammo system follows the replacement hitmarks.
        /// </summary>
        private void SetAttackEntitiesToAmmo(HitmarkNames[] hitmarkNames)
        {
            for (int i = 0; i < hitmarkNames.Length; i++)
            {
                SetAttackEntityToAmmo(hitmarkNames[i]);
            }
        }

        /// <summary>
        /// Overwrites the stored value; it does not add to it. Example: with chargeDuration 0.5 and
        /// an entity MaxCharge of 2, a full charge needs a charge value of 2.5.
        /// </summary>
        public void SetAdditionalMaxValue(float chargeDuration)
        {
            m_additionalMaxValue = chargeDuration;
        }

        protected override void OnInit()
        {
            base.OnInit();
            if (Owner == null)
            {
                // Only runs when no owner was assigned beforehand, so an explicitly set Owner is
                // kept.
                Owner = ComponentEx.FindFirstParentCompnent<Character>(this);
            }
            AttackEntity[] componentsInChildren = GetComponentsInChildren<AttackEntity>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                // The first child found for a hitmark wins. Later duplicates are ignored, because
                // Dictionary.Add would throw on a repeated key.
                if (!m_entities.ContainsKey(componentsInChildren[i].HitmarkName))
                {
                    m_entities.Add(componentsInChildren[i].HitmarkName, componentsInChildren[i]);
                }
            }
        }

        /// <summary>
        /// Initializes every registered entity and passes its attack type to the ammo system.
        /// Before OnInit the dictionary is empty, so the call does nothing.
        /// </summary>
        public void InitializeWeapon()
        {
            AttackEntity[] componentsInChildren = GetComponentsInChildren<AttackEntity>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (m_entities.ContainsKey(componentsInChildren[i].HitmarkName))
                {
                    // Indexes the dictionary, not the child. If two children share a hitmark, the
                    // first one registered is initialized twice and the second is never
                    // initialized.
                    m_entities[componentsInChildren[i].HitmarkName].Initialize();
                    SetAttackEntityToAmmo(componentsInChildren[i].HitmarkName);
                }
            }
        }

        /// <summary>
        /// The order indexes the filtered entity list, not the raw hitmark array. Example: Attacks
        /// {A, B, C} with no entity for B gives {A, C}, so order 1 returns C's entity and order 2
        /// returns null.
        /// </summary>
        public AttackEntity GetAttackEntity(CharacterAttackTypes category, int order)
        {
            AttackEntity[] attackEntities = GetAttackEntities(category);

            if (attackEntities != null && attackEntities.Length > order)
            {
                return attackEntities[order];
            }

            return null;
        }

        /// <summary>
        /// Builds a new array on each call. An array category whose hitmarks have no entities gives
        /// an empty array. Charge categories and any category not listed give null.
        /// </summary>
        public AttackEntity[] GetAttackEntities(CharacterAttackTypes category)
        {
            switch (category)
            {
                case CharacterAttackTypes.AirAttack:
                    return GetAttackEntities(AirAttack);

                case CharacterAttackTypes.Attack:
                    return GetAttackEntities(Attacks);

                case CharacterAttackTypes.Skill:
                    return GetAttackEntities(Skill);

                case CharacterAttackTypes.SubWeapon:
                    return GetAttackEntities(SubWeapon);

                case CharacterAttackTypes.DashAttack:
                    return GetAttackEntities(DashAttack);

                case CharacterAttackTypes.ForceJumpAttack:
                    return GetAttackEntities(ForceJumpAttack);

                case CharacterAttackTypes.DiveAttackStart:
                    return GetAttackEntities(DiveAttack);

                case CharacterAttackTypes.Parrying:
                    return GetAttackEntities(ParryingAttack);

                case CharacterAttackTypes.Dying:
                    return GetAttackEntities(DyingAttack);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps the slot's order and drops hitmarks that have no entity, so the result can be
        /// shorter than the slot array.
        /// </summary>
        private AttackEntity[] GetAttackEntities(HitmarkNames[] hitmarks)
        {
            List<AttackEntity> entityList = new List<AttackEntity>();
            for (int i = 0; i < hitmarks.Length; i++)
            {
                if (m_entities.ContainsKey(hitmarks[i]))
                {
                    entityList.Add(m_entities[hitmarks[i]]);
                }
            }

            return entityList.ToArray();
        }

        /// <summary>
        /// Charge and charge-max use their single fields. Any other category takes the first entity
        /// of that category's array.
        /// </summary>
        public AttackEntity GetAttackEntity(CharacterAttackTypes category)
        {
            switch (category)
            {
                case CharacterAttackTypes.ChargeAttack:
                    return GetAttackEntity(ChargeAttack);

                case CharacterAttackTypes.ChargeMaxAttack:
                    return GetAttackEntity(ChargeMaxAttack);

                default:
                    // Gives null for categories that GetAttackEntities does not handle, such as
                    // ChargeSwapAttack and ChargeMinAttack.
                    return GetAttackEntity(category, 0);
            }
        }

        public AttackEntity GetAttackEntity(HitmarkNames hitmarkName)
        {
            // None counts as an empty slot and returns null without logging. A real hitmark with
            // no entity logs the error below.
            if (hitmarkName == HitmarkNames.None)
            {
                return null;
            }

            if (m_entities.ContainsKey(hitmarkName))
            {
                return m_entities[hitmarkName];
            }

            // Uses Log.Error directly instead of the weapon-category LogWarning and LogInfo
            // wrappers at the end of the class.
            Log.Error("무기 내 같은 히트마크를 가진 AttackEntity를 찾을 수 없습니다. {0}, {1}",
                LogString.ToLogString(WeaponName),
                LogString.ToLogString(hitmarkName));
            return null;
        }

        /// <summary>
        /// Counts raw hitmarks, including those with no entity, so the result can be larger than
        /// GetAttackEntities(category).Length. Charge categories always count 1, even when their
        /// field is None.
        /// </summary>
        public int GetAttackEntitesLength(CharacterAttackTypes category)
        {
            switch (category)
            {
                case CharacterAttackTypes.AirAttack:
                    return AirAttack.Length;

                case CharacterAttackTypes.Attack:
                    return Attacks.Length;

                case CharacterAttackTypes.ChargeAttack:
                case CharacterAttackTypes.ChargeMaxAttack:
                    return 1;

                case CharacterAttackTypes.Skill:
                    return Skill.Length;

                case CharacterAttackTypes.SubWeapon:
                    return SubWeapon.Length;

                case CharacterAttackTypes.DashAttack:
                    return DashAttack.Length;

                case CharacterAttackTypes.ForceJumpAttack:
                    return ForceJumpAttack.Length;

                case CharacterAttackTypes.DiveAttackStart:
                    return DiveAttack.Length;

                case CharacterAttackTypes.Parrying:
                    return ParryingAttack.Length;

                case CharacterAttackTypes.Dying:
                    return DyingAttack.Length;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Handles only the three single charge fields; ChargeMinAttack and every other category
        /// return 0.
        /// </summary>
        public int GetHitmarkTID(CharacterAttackTypes characterAttack)
        {
            switch (characterAttack)
            {
                case CharacterAttackTypes.ChargeAttack:
                    return EnumConverter.ToInt(ChargeAttack);

                case CharacterAttackTypes.ChargeSwapAttack:
                    return EnumConverter.ToInt(ChargeSwapAttack);

                case CharacterAttackTypes.ChargeMaxAttack:
                    return EnumConverter.ToInt(ChargeMaxAttack);

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts a slot's whole hitmark array to ints. Categories not listed, including all
        /// charge categories, return null.
        /// </summary>
        public int[] GetHitmarkTIDs(CharacterAttackTypes characterAttack)
        {
            switch (characterAttack)
            {
                case CharacterAttackTypes.AirAttack:
                    return EnumConverter.ToInt(AirAttack);

                case CharacterAttackTypes.Attack:
                    return EnumConverter.ToInt(Attacks);

                case CharacterAttackTypes.Skill:
                    return EnumConverter.ToInt(Skill);

                case CharacterAttackTypes.SubWeapon:
                    return EnumConverter.ToInt(SubWeapon);

                case CharacterAttackTypes.DashAttack:
                    return EnumConverter.ToInt(DashAttack);

                case CharacterAttackTypes.ForceJumpAttack:
                    return EnumConverter.ToInt(ForceJumpAttack);

                case CharacterAttackTypes.DiveAttackStart:
                    return EnumConverter.ToInt(DiveAttack);

                case CharacterAttackTypes.Parrying:
                    return EnumConverter.ToInt(ParryingAttack);

                case CharacterAttackTypes.Dying:
                    return EnumConverter.ToInt(DyingAttack);

                default:
                    return null;
            }
        }

        //---------------------------------------------------------------------
        // ChangeAttackEntity
        //---------------------------------------------------------------------
        private bool TryChangeAttackEntity(HitmarkNames[] currentHitmark, HitmarkNames[] newHitmark)
        {
            // Rules are checked in order: a null new array is rejected, a null current array is
            // replaced, an empty new array is rejected, and an empty current array is replaced.
            if (newHitmark == null)
            {
                return false;
            }

            if (currentHitmark == null)
            {
                return true;
            }

            if (newHitmark.Length <= 0)
            {
                return false;
            }

            if (currentHitmark.Length <= 0)
            {
                return true;
            }

            // A longer new array replaces the current one without any priority check. Example:
            // current {A} and new {B, C} returns true.
            if (currentHitmark.Length < newHitmark.Length)
            {
                return true;
            }

            // When the new array is the same length or shorter, only the first entries are
            // compared, by priority.
            return TryChangeAttackEntity(currentHitmark[0], newHitmark[0]);
        }

        private bool TryChangeAttackEntity(HitmarkNames currentHitmark, HitmarkNames newHitmark)
        {
            // None is never installed. A None current value is always replaced, without loading
            // any data.
            if (newHitmark == HitmarkNames.None)
            {
                return false;
            }

            if (currentHitmark == HitmarkNames.None)
            {
                return true;
            }

            HitmarkData current = JsonDataManager.FindHitmarkDataClone(currentHitmark);
            HitmarkData other = JsonDataManager.FindHitmarkDataClone(newHitmark);
            // Equal priority allows the swap. Example: current 3 and new 3 replaces, while current
            // 5 and new 3 is refused and logged.
            if (current.Priority <= other.Priority)
            {
                return true;
            }

            Log.Error("우선순위가 밀려 Hitmark를 교체하지 않습니다. Current: {0}({2}), New: {1}({3})",
                LogString.ToLogString(currentHitmark),
                LogString.ToLogString(newHitmark),
                current.Priority, other.Priority);
            return false;
        }

        /// <summary>
        /// Single-hitmark form. Array slots receive a one-element array, and charge slots take the
        /// value directly.
        /// </summary>
        public void ChangeAttackEntity(CharacterAttackTypes attackType, HitmarkNames hitmark)
        {
            if (m_entities == null)
            {
                return;
            }

            // For array slots, the array rule then compares first entries by priority, unless the
            // current slot is null or empty, in which case it is simply replaced.
            HitmarkNames[] hitmarkArray = new HitmarkNames[1] { hitmark };
            switch (attackType)
            {
                case CharacterAttackTypes.AirAttack:
                    if (TryChangeAttackEntity(AirAttack, hitmarkArray))
                    {
                        // Has to run before the field is overwritten, because it reads the old
                        // array to find the progress bar to move.
                        InheritCooldownProgressBar(AirAttack, hitmarkArray);
                        AirAttack = hitmarkArray;
                        SetAttackEntitiesToAmmo(hitmarkArray);
                    }
                    break;

                case CharacterAttackTypes.Attack:
                    if (TryChangeAttackEntity(Attacks, hitmarkArray))
                    {
                        InheritCooldownProgressBar(Attacks, hitmarkArray);
                        Attacks = hitmarkArray;
                        SetAttackEntitiesToAmmo(hitmarkArray);
                        // Runs after the assignment, so the attack system and the attack order see
                        // the new slot length.
                        Owner.attackSystem.RefreshMaxAttackOrder();
                        Owner.ResetAttackOrder();
                    }
                    break;

                case CharacterAttackTypes.ChargeAttack:
                    if (TryChangeAttackEntity(ChargeAttack, hitmark))
                    {
                        ChargeAttack = hitmark;
                        // Only the ChargeAttack slot notifies the charge system. The swap, min and
                        // max slots below only store the value.
                        Owner.chargeSystem.ChangeChargeHitmark(hitmark);
                    }
                    break;

                case CharacterAttackTypes.ChargeSwapAttack:
                    if (TryChangeAttackEntity(ChargeSwapAttack, hitmark))
                    {
                        ChargeSwapAttack = hitmark;
                    }
                    break;

                case CharacterAttackTypes.ChargeMinAttack:
                    if (TryChangeAttackEntity(ChargeMinAttack, hitmark))
                    {
                        ChargeMinAttack = hitmark;
                    }
                    break;

                case CharacterAttackTypes.ChargeMaxAttack:
                    if (TryChangeAttackEntity(ChargeMaxAttack, hitmark))
                    {
                        ChargeMaxAttack = hitmark;
                    }
                    break;

                case CharacterAttackTypes.Skill:
                    if (TryChangeAttackEntity(Skill, hitmarkArray))
                    {
                        InheritCooldownProgressBar(Skill, hitmarkArray);
                        Skill = hitmarkArray;
                        SetAttackEntitiesToAmmo(hitmarkArray);
                        // The array was built just above with one entry, so here only the
                        // skillSystem null test decides whether SetUp runs.
                        if (hitmarkArray != null && hitmarkArray.Length > 0 && Owner.skillSystem != null)
                        {
                            Owner.skillSystem.SetUp(hitmark);
                        }
                        if (Owner.attackSystem != null)
                        {
                            Owner.attackSystem.RefreshMaxSkillOrder();
                        }
                    }
                    break;

                case CharacterAttackTypes.SubWeapon:
                    if (TryChangeAttackEntity(SubWeapon, hitmarkArray))
                    {
                        InheritCooldownProgressBar(SubWeapon, hitmarkArray);
                        SubWeapon = hitmarkArray;
                        SetAttackEntitiesToAmmo(hitmarkArray);
                    }
                    break;

                case CharacterAttackTypes.DashAttack:
                    if (TryChangeAttackEntity(DashAttack, hitmarkArray))
                    {
                        InheritCooldownProgressBar(DashAttack, hitmarkArray);
                        DashAttack = hitmarkArray;
                        SetAttackEntitiesToAmmo(hitmarkArray);
                    }
                    break;

                case CharacterAttackTypes.ForceJumpAttack:
                    // These categories only store the new array. They move no cooldown bar and do
                    // not update the ammo system.
                    if (TryChangeAttackEntity(ForceJumpAttack, hitmarkArray))
                    {
                        ForceJumpAttack = hitmarkArray;
                    }
                    break;

                case CharacterAttackTypes.DiveAttackStart:
                    if (TryChangeAttackEntity(DiveAttack, hitmarkArray))
                    {
                        DiveAttack = hitmarkArray;
                    }
                    break;

                case CharacterAttackTypes.Parrying:
                    if (TryChangeAttackEntity(ParryingAttack, hitmarkArray))
                    {
                        ParryingAttack = hitmarkArray;
                    }
                    break;

                case CharacterAttackTypes.Dying:
                    if (TryChangeAttackEntity(DyingAttack, hitmarkArray))
                    {
                        DyingAttack = hitmarkArray;
                    }
                    break;
            }
        }

        /// <summary>
        /// Array form. The slot keeps a reference to the caller's array, so later changes to that
        /// array show up in the slot. Charge categories read only hitmarks[0].
        /// </summary>
        public void ChangeAttackEntity(CharacterAttackTypes attackType, HitmarkNames[] hitmarks)
        {
            if (m_entities == null)
            {
                return;
            }

            switch (attackType)
            {
                case CharacterAttackTypes.AirAttack:
                    if (TryChangeAttackEntity(AirAttack, hitmarks))
                    {
                        InheritCooldownProgressBar(AirAttack, hitmarks);
                        AirAttack = hitmarks;
                        SetAttackEntitiesToAmmo(hitmarks);
                    }
                    break;

                case CharacterAttackTypes.Attack:
                    if (TryChangeAttackEntity(Attacks, hitmarks))
                    {
                        InheritCooldownProgressBar(Attacks, hitmarks);
                        Attacks = hitmarks;
                        SetAttackEntitiesToAmmo(hitmarks);
                        // Unlike the single-hitmark form, this form checks the attack system for
                        // null before refreshing the attack order.
                        if (Owner.attackSystem != null)
                        {
                            Owner.attackSystem.RefreshMaxAttackOrder();
                        }
                        Owner.ResetAttackOrder();
                    }
                    break;

                case CharacterAttackTypes.ChargeAttack:
                    // Only the first element is used for charge slots, so extra elements are
                    // ignored.
                    if (TryChangeAttackEntity(ChargeAttack, hitmarks[0]))
                    {
                        ChargeAttack = hitmarks[0];
                        if (Owner.chargeSystem != null)
                        {
                            Owner.chargeSystem.ChangeChargeHitmark(hitmarks[0]);
                        }
                    }
                    break;

                case CharacterAttackTypes.ChargeSwapAttack:
                    if (TryChangeAttackEntity(ChargeSwapAttack, hitmarks[0]))
                    {
                        ChargeSwapAttack = hitmarks[0];
                    }
                    break;

                case CharacterAttackTypes.ChargeMinAttack:
                    if (TryChangeAttackEntity(ChargeMinAttack, hitmarks[0]))
                    {
                        ChargeMinAttack = hitmarks[0];
                    }
                    break;

                case CharacterAttackTypes.ChargeMaxAttack:
                    if (TryChangeAttackEntity(ChargeMaxAttack, hitmarks[0]))
                    {
                        ChargeMaxAttack = hitmarks[0];
                    }
                    break;

                case CharacterAttackTypes.Skill:
                    if (TryChangeAttackEntity(Skill, hitmarks))
                    {
                        InheritCooldownProgressBar(Skill, hitmarks);
                        Skill = hitmarks;
                        SetAttackEntitiesToAmmo(hitmarks);
                        if (Owner.skillSystem != null && hitmarks != null && hitmarks.Length > 0)
                        {
                            Owner.skillSystem.SetUp(hitmarks[0]);
                        }
                        if (Owner.attackSystem != null)
                        {
                            Owner.attackSystem.RefreshMaxSkillOrder();
                        }
                    }
                    break;

                case CharacterAttackTypes.SubWeapon:
                    if (TryChangeAttackEntity(SubWeapon, hitmarks))
                    {
                        InheritCooldownProgressBar(SubWeapon, hitmarks);
                        SubWeapon = hitmarks;
                        SetAttackEntitiesToAmmo(hitmarks);
                    }
                    else
                    {
                        // Logged whenever the change is refused, whether because of the null or
                        // empty rules or because of priority.
                        Log.Error("Failed to Change Subweapon. {0}", hitmarks[0]);
                    }
                    break;

                case CharacterAttackTypes.DashAttack:
                    if (TryChangeAttackEntity(DashAttack, hitmarks))
                    {
                        InheritCooldownProgressBar(DashAttack, hitmarks);
                        DashAttack = hitmarks;
                        SetAttackEntitiesToAmmo(hitmarks);
                    }
                    break;

                case CharacterAttackTypes.ForceJumpAttack:
                    if (TryChangeAttackEntity(ForceJumpAttack, hitmarks))
                    {
                        ForceJumpAttack = hitmarks;
                    }
                    break;

                case CharacterAttackTypes.DiveAttackStart:
                    if (TryChangeAttackEntity(DiveAttack, hitmarks))
                    {
                        DiveAttack = hitmarks;
                    }
                    break;

                case CharacterAttackTypes.Parrying:
                    if (TryChangeAttackEntity(ParryingAttack, hitmarks))
                    {
                        ParryingAttack = hitmarks;
                    }
                    break;

                case CharacterAttackTypes.Dying:
                    if (TryChangeAttackEntity(DyingAttack, hitmarks))
                    {
                        DyingAttack = hitmarks;
                    }
                    break;
            }
        }

        private void InheritCooldownProgressBar(HitmarkNames[] prevHitmark, HitmarkNames[] newHitmark)
        {
            // Used by the array slots that carry cooldown bars (air, attack, skill, sub-weapon,
            // dash) to move the bar from the old hitmarks to the new ones.
            if (prevHitmark == null || newHitmark == null)
            {
                return;
            }

            // If the first hitmark is unchanged, the bars stay where they are.
            if (prevHitmark.Length > 0 &&
                newHitmark.Length > 0 &&
                prevHitmark[0] == newHitmark[0])
            {
                return;
            }

            HitmarkNames prevHitmarkName = HitmarkNames.None;
            UI.UICooldownProgressBar cooldownProgressBar = null;

            // Takes the bar of the first old entry that has one. prevHitmarkName ends on that
            // entry, or on the last old entry if none of them has a bar.
            for (int i = 0; i < prevHitmark.Length; i++)
            {
                prevHitmarkName = prevHitmark[i];
                if (m_entities.ContainsKey(prevHitmarkName))
                {
                    if (m_entities[prevHitmarkName].CooldownProgressBar != null)
                    {
                        cooldownProgressBar = m_entities[prevHitmarkName].CooldownProgressBar;
                        break;
                    }
                }
            }

            HitmarkNames currentHitmarkName = HitmarkNames.None;
            if (cooldownProgressBar != null)
            {
                // Every new entry that has an entity gets the same bar. currentHitmarkName ends on
                // the last new entry, whether or not it has an entity.
                for (int i = 0; i < newHitmark.Length; i++)
                {
                    currentHitmarkName = newHitmark[i];
                    if (m_entities.ContainsKey(currentHitmarkName))
                    {
                        LogInfo("이전 공격 독립체의 ProgressBar를 교체하는 공격 독립체에 설정합니다. {0}, {1}",
                            LogString.ToLogString(prevHitmarkName),
                            LogString.ToLogString(currentHitmarkName));
                        m_entities[currentHitmarkName].SetCooldownProgressBar(cooldownProgressBar);
                    }
                }
            }

            // Clears the old owner's bar unless it is also the last new entry. Example: old {A}
            // and new {C, A} gives A's bar to both C and A, and A keeps it.
            if (m_entities.ContainsKey(prevHitmarkName))
            {
                if (prevHitmarkName != currentHitmarkName)
                {
                    m_entities[prevHitmarkName].SetCooldownProgressBar(null);
                }
            }
        }

        /// <summary>
        /// Changing grade or level recomputes that entity's damage at once. Unknown hitmarks are
        /// ignored.
        /// </summary>
        public void SetGrade(HitmarkNames hitmarkName, int grade)
        {
            if (m_entities.ContainsKey(hitmarkName))
            {
                m_entities[hitmarkName].SetGrade(grade);
                m_entities[hitmarkName].InitializeDamageValue();
            }
        }

        public void SetLevel(HitmarkNames hitmarkName, int level)
        {
            if (m_entities.ContainsKey(hitmarkName))
            {
                m_entities[hitmarkName].SetLevel(level);
                m_entities[hitmarkName].InitializeDamageValue();
            }
        }

        /// <summary>
        /// Recomputes damage for every current slot and also for ChangedSubWeapon. Null arrays,
        /// None values and hitmarks with no entity are skipped.
        /// </summary>
        public void InitializeDamageValue()
        {
            InitializeDamageValue(Attacks);
            InitializeDamageValue(AirAttack);
            InitializeDamageValue(Skill);
            InitializeDamageValue(SubWeapon);
            InitializeDamageValue(ChangedSubWeapon);
            InitializeDamageValue(DashAttack);
            InitializeDamageValue(ForceJumpAttack);
            InitializeDamageValue(DiveAttack);
            InitializeDamageValue(ParryingAttack);
            InitializeDamageValue(DyingAttack);

            InitializeDamageValue(ChargeAttack);
            InitializeDamageValue(ChargeSwapAttack);
            InitializeDamageValue(ChargeMinAttack);
            InitializeDamageValue(ChargeMaxAttack);
        }

        private void InitializeDamageValue(HitmarkNames[] hitmarkNames)
        {
            if (hitmarkNames == null)
            {
                return;
            }

            for (int i = 0; i < hitmarkNames.Length; i++)
            {
                InitializeDamageValue(hitmarkNames[i]);
            }
        }

        private void InitializeDamageValue(HitmarkNames hitmarkName)
        {
            if (hitmarkName == HitmarkNames.None)
                return;
            if (m_entities.ContainsKey(hitmarkName))
            {
                m_entities[hitmarkName].InitializeDamageValue();
            }
        }

        /// <summary>
        /// Starts the normal attack at this index, calling ResetAnotherCount and then Activate.
        /// Unlike the air attack path, there is no mana check here.
        /// </summary>
        public void WeaponAttack(int order)
        {
            if (Attacks.Length > order)
            {
                if (m_entities.ContainsKey(Attacks[order]))
                {
                    m_entities[Attacks[order]].ResetAnotherCount();
                    m_entities[Attacks[order]].Activate();
                }
            }
        }

        /// <summary>
        /// Deactivates only an entity that is active. StopNormalAttackAll applies the same check
        /// across the whole slot.
        /// </summary>
        public void StopWeaponAttack(int order)
        {
            if (Attacks.Length > order)
            {
                if (m_entities.ContainsKey(Attacks[order]))
                {
                    if (m_entities[Attacks[order]].IsActivated)
                    {
                        m_entities[Attacks[order]].Deactivate();
                    }
                }
            }
        }

        public void StopNormalAttackAll()
        {
            for (int i = 0; i < Attacks.Length; i++)
            {
                if (m_entities.ContainsKey(Attacks[i]))
                {
                    if (m_entities[Attacks[i]].IsActivated)
                    {
                        m_entities[Attacks[i]].Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Fires the first air attack.
        /// </summary>
        public void WeaponAirAttack()
        {
            WeaponAirAttack(0);
        }

        public void WeaponAirAttack(int order)
        {
            if (AirAttack != null)
            {
                if (AirAttack.Length > order)
                {
                    HitmarkNames homeName = AirAttack[order];
                    if (m_entities.ContainsKey(homeName))
                    {
                        // TryManaCost decides whether to fire. The cost is taken with UseManaCost
                        // before Activate, and only after the check has passed.
                        if (m_entities[homeName].TryManaCost())
                        {
                            m_entities[homeName].ResetAnotherCount();
                            m_entities[homeName].UseManaCost();
                            m_entities[homeName].Activate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the rate from GetChargeMaxAttackRate. Example: MaxCharge 2, extra 0.5 and
        /// chargeValue 1 give 0.4, while a chargeValue of 2.5 or more gives 1.
        /// </summary>
        public void DoChargeAttack(float chargeValue)
        {
            if (m_entities.ContainsKey(ChargeAttack))
            {
                float chargeMaxAttackRate = GetChargeMaxAttackRate(chargeValue);

                if (chargeMaxAttackRate >= 1.0f)
                {
                    // At full charge, a ChargeMaxAttack entity flagged AutoCharged fires as well
                    // as the outcome below.
                    if (TryAutoChargedMaxAttack())
                    {
                        DoChargeMaxAttack();
                    }

                    // At full charge, a swap entity takes the place of the normal charge attack.
                    // The early return keeps ChargeAttack from firing too.
                    if (m_entities.ContainsKey(ChargeSwapAttack))
                    {
                        DoChargeSwapAttack();
                        return;
                    }
                }

                // Reached below full charge, or at full charge when there is no swap entity. The
                // entity gets the partial rate and uses mana without a TryManaCost check.
                m_entities[ChargeAttack].ResetAnotherCount();
                m_entities[ChargeAttack].SetChargeRate(chargeMaxAttackRate);
                m_entities[ChargeAttack].UseManaCost();
                m_entities[ChargeAttack].Activate();
            }
        }

        private void DoChargeSwapAttack()
        {
            m_entities[ChargeSwapAttack].ResetAnotherCount();
            // Always fires at the full rate of 1, because it is only reached at full charge.
            m_entities[ChargeSwapAttack].SetChargeRate(1.0f);
            m_entities[ChargeSwapAttack].UseManaCost();
            m_entities[ChargeSwapAttack].Activate();
        }

        /// <summary>
        /// True only when a ChargeMaxAttack entity exists and has AutoCharged set.
        /// </summary>
        private bool TryAutoChargedMaxAttack()
        {
            if (m_entities.ContainsKey(ChargeMaxAttack))
            {
                if (m_entities[ChargeMaxAttack].AutoCharged)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Divides by the ChargeAttack entity's MaxCharge plus the extra amount and clamps the
        /// result to 0..1, even when the rate is for the min or max attack.
        /// </summary>
        public float GetChargeMaxAttackRate(float chargeValue)
        {
            if (m_entities.ContainsKey(ChargeAttack))
            {
                float maxValue = m_entities[ChargeAttack].MaxCharge + m_additionalMaxValue;
                return Mathf.Clamp01(chargeValue / maxValue);
            }

            LogWarning("Weapon ({0}) not contains hitmark. {1}", LogString.ToLogString(WeaponName), LogString.ToLogString(ChargeMaxAttack));

            // Returns 0 when there is no ChargeAttack entity, so DoChargeMinAttack then fires at
            // rate 0.
            return 0f;
        }

        /// <summary>
        /// The min attack uses the ChargeAttack entity's rate scale, so the same chargeValue gives
        /// the same rate for both attacks.
        /// </summary>
        public void DoChargeMinAttack(float chargeValue)
        {
            if (m_entities.ContainsKey(ChargeMinAttack))
            {
                m_entities[ChargeMinAttack].ResetAnotherCount();
                float chargeMaxAttackRate = GetChargeMaxAttackRate(chargeValue);
                m_entities[ChargeMinAttack].SetChargeRate(chargeMaxAttackRate);
                m_entities[ChargeMinAttack].UseManaCost();
                m_entities[ChargeMinAttack].Activate();
            }
        }

        /// <summary>
        /// Fires at rate 1 regardless of the actual charge.
        /// </summary>
        public void DoChargeMaxAttack()
        {
            if (m_entities.ContainsKey(ChargeMaxAttack))
            {
                m_entities[ChargeMaxAttack].ResetAnotherCount();
                m_entities[ChargeMaxAttack].SetChargeRate(1.0f);
                m_entities[ChargeMaxAttack].UseManaCost();
                m_entities[ChargeMaxAttack].Activate();
            }
        }

        /// <summary>
        /// Calls Deactivate without checking IsActivated, unlike the normal, dash and dive stop
        /// paths.
        /// </summary>
        public void StopChargeAttack()
        {
            if (m_entities.ContainsKey(ChargeAttack))
            {
                m_entities[ChargeAttack].Deactivate();
            }
        }

        /// <summary>
        /// Returns true only when an entity was activated. An index out of range returns false
        /// without a log, while a slot with no entity logs a warning.
        /// </summary>
        public bool StartSkillAttack(int order)
        {
            if (Skill.Length > order)
            {
                HitmarkNames hitMarkName = Skill[order];
                if (m_entities.ContainsKey(hitMarkName))
                {
                    LogInfo("스킬 공격을 시작한다. {0}", LogString.ToLogString(hitMarkName));
                    m_entities[hitMarkName].ResetAnotherCount();
                    m_entities[hitMarkName].UseManaCost();
                    m_entities[hitMarkName].Activate();
                    return true;
                }

                // Reports the order counted from 1. Example: order 0 appears as 1.
                LogWarning("{0}의 {1}번째 SkillAttack이 설정되어있지 않다. {2}", LogString.ToLogString(WeaponName), order + 1, LogString.ToLogString(hitMarkName));
            }

            return false;
        }

        public void StopSkillAttack()
        {
            // Stops the first skill.
            StopSkillAttack(0);
        }

        public void StopSkillAttack(int order)
        {
            if (Skill.Length > order && m_entities.ContainsKey(Skill[order]))
            {
                m_entities[Skill[order]].Deactivate();
            }
        }

        /// <summary>
        /// Deactivates every skill entity without checking IsActivated.
        /// </summary>
        public void StopSkillAttackAll()
        {
            for (int i = 0; i < Skill.Length; i++)
            {
                if (m_entities.ContainsKey(Skill[i]))
                {
                    m_entities[Skill[i]].Deactivate();
                }
            }
        }

        /// <summary>
        /// Starts the dash attack at this index, with no mana handling.
        /// </summary>
        public void StartDashAttack(int order)
        {
            if (DashAttack.Length > order)
            {
                if (m_entities.ContainsKey(DashAttack[order]))
                {
                    m_entities[DashAttack[order]].ResetAnotherCount();
                    m_entities[DashAttack[order]].Activate();
                }
            }
        }

        public void StopDashAttack(int order)
        {
            if (DashAttack.Length > order)
            {
                if (m_entities.ContainsKey(DashAttack[order]))
                {
                    if (m_entities[DashAttack[order]].IsActivated)
                    {
                        m_entities[DashAttack[order]].Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Stops every active dash entity in the slot.
        /// </summary>
        public void StopDashAttackAll()
        {
            for (int i = 0; i < DashAttack.Length; i++)
            {
                if (m_entities.ContainsKey(DashAttack[i]))
                {
                    if (m_entities[DashAttack[i]].IsActivated)
                    {
                        m_entities[DashAttack[i]].Deactivate();
                    }
                }
            }
        }

        public void StartForceJumpAttack(int order)
        {
            if (ForceJumpAttack.Length > order)
            {
                if (m_entities.ContainsKey(ForceJumpAttack[order]))
                {
                    m_entities[ForceJumpAttack[order]].ResetAnotherCount();
                    m_entities[ForceJumpAttack[order]].Activate();
                }
            }
        }

        /// <summary>
        /// Deactivates without the IsActivated check used by the dash and dive stop methods.
        /// </summary>
        public void StopForceJumpAttack(int order)
        {
            if (ForceJumpAttack.Length > order)
            {
                if (m_entities.ContainsKey(ForceJumpAttack[order]))
                {
                    m_entities[ForceJumpAttack[order]].Deactivate();
                }
            }
        }

        /// <summary>
        /// Same start pattern as dash, for the dive slot.
        /// </summary>
        public void StartDiveAttack(int order)
        {
            if (DiveAttack.Length > order)
            {
                if (m_entities.ContainsKey(DiveAttack[order]))
                {
                    m_entities[DiveAttack[order]].ResetAnotherCount();
                    m_entities[DiveAttack[order]].Activate();
                }
            }
        }

        public void StopDiveAttack(int order)
        {
            if (DiveAttack.Length > order)
            {
                if (m_entities.ContainsKey(DiveAttack[order]))
                {
                    if (m_entities[DiveAttack[order]].IsActivated)
                    {
                        m_entities[DiveAttack[order]].Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Parry and dying attacks only start; there are no matching stop methods for them.
        /// </summary>
        public void DoParryingAttack(int order)
        {
            if (ParryingAttack.Length > order)
            {
                if (m_entities.ContainsKey(ParryingAttack[order]))
                {
                    m_entities[ParryingAttack[order]].ResetAnotherCount();
                    m_entities[ParryingAttack[order]].Activate();
                }
            }
        }

        public void DoDyingAttack(int order)
        {
            if (DyingAttack.Length > order)
            {
                if (m_entities.ContainsKey(DyingAttack[order]))
                {
                    m_entities[DyingAttack[order]].ResetAnotherCount();
                    m_entities[DyingAttack[order]].Activate();
                }
            }
        }

        public void DoSubWeaponFire()
        {
            // Fires the first sub-weapon entry.
            DoSubWeaponFire(0);
        }

        /// <summary>
        /// Fires without any mana check, so any limit on firing rests with the entity itself or
        /// with the ammo system set up for it.
        /// </summary>
        public void DoSubWeaponFire(int order)
        {
            if (SubWeapon.Length > order)
            {
                if (m_entities.ContainsKey(SubWeapon[order]))
                {
                    m_entities[SubWeapon[order]].ResetAnotherCount();
                    m_entities[SubWeapon[order]].Activate();
                }
            }
        }

        #region Log

        /// <summary>
        /// Routes messages to AssetManager under the Weapon log category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Weapon, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Weapon, format, args);
        }

        #endregion Log
    }
}
