/*
 * Computes the damage of one hit from a hitmark's table data, the attacker's and target's stats,
 * game-wide progression data and the attack entity or projectile that landed the hit. A caller
 * fills the instance through SetHitmark, SetAttackEntity or SetAttacker and SetTarget.
 * LoadDefaultDamage then fixes the base value, and LoadAdditionalDamageValue caches the attacker's
 * baseline rate and flat bonuses. CalculateResultDamage copies those cached baselines into per-hit
 * accumulators and runs a fixed sequence of steps, each adding to a multiplicative rate or an
 * additive flat amount. It then rolls a critical, applies charge and target reduction, and stores
 * resultDamageValue, while Reset clears most per-hit state so one instance can serve many hits.
 */
using System;
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix {

	/// <summary>
	/// Serializable lets Unity store and show the public fields; the private accumulators below are
	/// not serialized because they are neither public nor marked for serialization.
	/// </summary>
	[System.Serializable]
	public class DamageInfo {

		/// <summary>
		/// Table data for the hit; nearly every calculation reads it, and CalculateResultDamage
		/// refuses to run while it is null.
		/// </summary>
		public HitmarkData DataHitmark;
		/// <summary>
		/// Loaded by SetHitmark only when the hitmark names a weapon; IsPowerAttack needs it to
		/// know the weapon's last attack order.
		/// </summary>
		public WeaponData DataWeapon;
		/// <summary>
		/// targetVital and targetCharacter are set together by SetTarget; the character is the
		/// vital's owner and may be null, so target stat lookups check it separately from the
		/// vital.
		/// </summary>
		public Vital targetVital;
		public Character targetCharacter;
		/// <summary>
		/// ResetAttackEntity keeps this reference, so AttackPosition still reports the last entity
		/// after the copied values are cleared.
		/// </summary>
		public AttackEntity attackEntity;
		/// <summary>
		/// Drives most stat lookups; SetAttackEntity overwrites it with the entity's owner, so call
		/// SetAttacker afterwards if a different attacker is wanted.
		/// </summary>
		public Character attacker;
		/// <summary>
		/// Projectile that carried the hit; the distance, pierce, chain and continuous bonuses and
		/// the pierce critical chance apply only while it is set.
		/// </summary>
		public Projectile attackProjectile;
		public bool isChargeAttack;
		/// <summary>
		/// Charge ratio used as a final multiplier on charge attacks; for example 0.5 halves the
		/// pre-reduction damage.
		/// </summary>
		public float chargeValue;
		/// <summary>
		/// level and grade feed HitmarkCalculator for plain hitmarks, and level also scales
		/// proportional damage growth.
		/// </summary>
		public int level;
		public int grade;
		/// <summary>
		/// Chain count copied from the attack entity; CalculateSkillAnotherDamageValue multiplies
		/// its per-chain bonus by it.
		/// </summary>
		public int anotherCount;
		public int anotherMaxCount;
		public bool isCritical;
		/// <summary>
		/// Base damage before bonuses, set by LoadDefaultDamage or SetCustomDamageValue and, for
		/// target-health hitmarks, replaced by SetProportionalDamage during the calculation.
		/// </summary>
		public int defaultDamageValue;
		/// <summary>
		/// Written by CalculateResultDamage, CalculateResultDamageToText and
		/// ForceSetResultDamageValue, and zeroed by projectile immunity.
		/// </summary>
		public int resultDamageValue;

		/// <summary>
		/// Baseline rate and flat bonus cached by LoadAdditionalDamageValue; each calculation
		/// copies them into the additional accumulators, and they persist across hits until loaded
		/// again.
		/// </summary>
		float m_defaultDamageRate;
		float m_defaultFixedDamage;
		/// <summary>
		/// Per-hit accumulators: all rates add together and act as one factor (1 + rate), while
		/// flat damage is added to the base before that factor multiplies it.
		/// </summary>
		float m_additionalDamageRate;
		float m_additionalFixedDamage;
		/// <summary>
		/// Critical bonus rate, applied as a separate factor (1 + rate), so it multiplies with the
		/// other rates instead of adding to them.
		/// </summary>
		float m_criticalDamageRate;
		/// <summary>
		/// Target-side reduction rebuilt by CalculateReductionDamageValue on each hit: a fraction
		/// taken off first, then a flat amount subtracted.
		/// </summary>
		float m_reductionDamageRate;
		float m_reductionFixedDamage;
		/// <summary>
		/// Damage after reduction but before the 30% floor is applied; only an intermediate of
		/// CalculateResultDamage.
		/// </summary>
		int m_reductionDamageValue;
		/// <summary>
		/// Position of this hit among linked hits, set by SetDamageIndex; at 0 the continuous-skill
		/// and gradual-burn bonuses add nothing.
		/// </summary>
		int m_damageIndex;

		// index of Damage Value in LinkedDamage Array
		public int DamageIndex {
			get {
				return m_damageIndex;
			}
		}

		public Vector3 AttackPosition {
			get {
				// Returns the origin when no attack entity was set, so a missing entity cannot be
				// told apart from a hit at the origin.
				if (attackEntity != null) {
					return attackEntity.position;
				}
				return Vector3.zero;
			}
		}

		// 타격 이름
		public HitmarkNames HitmarkName {
			get {
				// Each hitmark-backed property returns a None or 0 default while no hitmark is
				// set, so they can be read before SetHitmark without a null reference.
				if (DataHitmark != null) {
					return DataHitmark.Name;
				}
				return HitmarkNames.None;
			}
		}

		// 무기 이름
		public WeaponNames Weapon {
			get {
				if (DataHitmark != null) {
					return DataHitmark.Weapon;
				}
				return WeaponNames.None;
			}
		}

		// 공격 순서
		public int AttackOrder {
			get {
				if (DataHitmark != null) {
					return DataHitmark.AttackOrder;
				}
				return 0;
			}
		}

		// 공격 방식
		public AttackMethods AttackMethod {
			get {
				if (DataHitmark != null) {
					return DataHitmark.AttackMethod;
				}
				return AttackMethods.None;
			}
		}

		// 히트 데미지
		public int HitmarkDamageValue {
			get {
				if (DataHitmark != null) {
					return DataHitmark.Damage;
				}
				return 0;
			}
		}

		// 피해 버프
		public BuffNames DamageBuffName {
			get {
				if (DataHitmark != null) {
					return DataHitmark.DamageBuff;
				}
				return BuffNames.None;
			}
		}

		// 코어 (피해 타입)
		public CoreTypes DamageCore {
			get {
				if (DataHitmark != null) {
					return DataHitmark.DamageCore;
				}
				return CoreTypes.None;
			}
		}

		// 연결 코어
		public CoreNames LinkedCore {
			get {
				if (DataHitmark != null) {
					return DataHitmark.LinkedCore;
				}
				return CoreNames.None;
			}
		}

		// 연결 스택
		public StackNames LinkedStack {
			get {
				if (DataHitmark != null) {
					return DataHitmark.LinkedStack;
				}
				return StackNames.None;
			}
		}

		// 강한 공격 여부
		public bool IsPowerAttack {
			get {
				// A hit counts as a power attack when its attack order equals the weapon's last
				// order; without both hitmark and weapon it never does.
				if (DataHitmark != null && DataWeapon != null) {
					if (attacker != null) {
						// When the attacker has an AdditionalAttackCount stat, the last order
						// moves out by that count: with AttackMaxOrder 3 and a count of 1, only
						// order 4 qualifies and order 3 no longer does.
						if (attacker.statSystem.ContainsKey(StatNames.AdditionalAttackCount)) {
							int additionalAttackCount = attacker.statSystem.FindValueToInt(StatNames.AdditionalAttackCount);
							bool isPowerAttack = DataHitmark.AttackOrder == (DataWeapon.AttackMaxOrder + additionalAttackCount);
							return isPowerAttack;
						}
					}
					return DataHitmark.AttackOrder == DataWeapon.AttackMaxOrder;
				}
				return false;
			}
		}

		/// <summary>
		/// Reset leaves targetCharacter, attackEntity, grade, the damage index and
		/// the cached default and reduction values. level goes back to 1, which is the base for
		/// per-level proportional growth.
		/// </summary>
		public void Reset() {
			DataHitmark = null;
			DataWeapon = null;
			targetVital = null;
			attacker = null;
			attackProjectile = null;
			isChargeAttack = false;
			chargeValue = 0.0f;
			level = 1;
			anotherCount = 0;
			anotherMaxCount = 0;
			isCritical = false;
			defaultDamageValue = 0;
			resultDamageValue = 0;

			// CalculateResultDamage reassigns the additional accumulators from the cached baseline
			// anyway; clearing the critical rate matters for CalculateResultDamageToText, which
			// reads it without resetting it.
			m_additionalDamageRate = 0.0f;
			m_additionalFixedDamage = 0.0f;
			m_criticalDamageRate = 0.0f;
		}

		// 공격자 정보 지정
		public void SetAttacker(Character newAttacker) {
			attacker = newAttacker;
		}

		// 공격 대상 지정
		public void SetTarget(Vital newTargetVital) {
			// newTargetVital must not be null; targetCharacter is replaced even when the owner is
			// null, which drops any previous target character.
			targetVital = newTargetVital;
			targetCharacter = newTargetVital.Owner;
		}

		// 히트이름으로 히트 정보 지정
		public void SetHitmark(HitmarkNames hitmarkName) {
			// None leaves the previous hitmark and weapon untouched.
			if (hitmarkName == HitmarkNames.None) {
				return;
			}

			DataHitmark = JsonDataManager.FindHitmarkDataClone(hitmarkName);

			if (DataHitmark != null) {
				// If the new hitmark names no weapon, DataWeapon keeps whatever an earlier
				// SetHitmark loaded, unless Reset ran in between.
				if (DataHitmark.Weapon != WeaponNames.None) {
					DataWeapon = JsonDataManager.FindWeaponDataClone(DataHitmark.Weapon);
				}
			}
		}

		// 공격체 정보 지정
		public void SetAttackEntity(AttackEntity entity) {
			// A null entity is ignored and leaves the attacker and the copied values as they were.
			if (entity != null) {
				attacker = entity.Owner;
				attackProjectile = entity.Projectile;
				chargeValue = entity.ChargeRate;
				anotherCount = entity.AnotherCount;
				anotherMaxCount = entity.AnotherMaxCount;
				attackEntity = entity;
			}
		}

		/// <summary>
		/// Clears the values SetAttackEntity copied but keeps attackEntity itself, so
		/// AttackPosition still returns the old entity's position.
		/// </summary>
		public void ResetAttackEntity() {
			attacker = null;
			attackProjectile = null;
			chargeValue = 0.0f;
			anotherCount = 0;
			anotherMaxCount = 0;
		}

		public void SetChargeValue(float newChargeValue) {
			chargeValue = newChargeValue;
		}

		public void SetDamageIndex(int damageIndex) {
			m_damageIndex = damageIndex;
		}

		// 스탯 찾기 (공격자의)
		private float FindAttackerStatValue(StatNames statName) {
			// Returns 0 when the attacker or its stat system is missing, so every bonus built from
			// these lookups adds nothing in that case.
			if (attacker != null) {
				if (attacker.statSystem != null) {
					return attacker.statSystem.FindValue(statName);
				}
			}
			return 0.0f;
		}

		// 스탯 찾기 (플레이어의)
		private float FindPlayerStatValue(StatNames statName) {
			// Reads the current player's stats whoever attacked; the summon branches use it to add
			// the player's bonuses on top of the summon's own.
			if (CharacterManager.playerCharacter != null) {
				return CharacterManager.playerCharacter.statSystem.FindValue(statName);
			}
			return 0.0f;
		}

		// 스탯 찾기 (타겟의)
		private float FindTargetCharacterStatValue(StatNames statName) {
			// Target-side counterpart used for weakness, resistance and reduction stats; 0 without
			// a target character.
			if (targetCharacter != null) {
				if (targetCharacter.statSystem != null) {
					return targetCharacter.statSystem.FindValue(statName);
				}
			}
			return 0.0f;
		}

		// 스탯 찾기 (착용무기의)
		private float FindCurrentWeaponDamageStatValue() {
			// Only player attackers get a slot bonus. The slot comes from the weapon currently
			// equipped in GameApp.data, not from DataWeapon, so a hit from another weapon still
			// uses the equipped weapon's slot; each listed weapon maps to one of three slot stats
			// and any other weapon returns 0.
			if (attacker is PlayerCharacter) {
				switch (GameApp.data.weapon.CurrentWeaponName) {
					case WeaponNames.Chainsaw:
					case WeaponNames.Katana:
					case WeaponNames.ChainSickle:
					case WeaponNames.JettWeapon1:

						return FindAttackerStatValue(StatNames.Weapon1Damage);

					case WeaponNames.Axe:
					case WeaponNames.Bow:
					case WeaponNames.JennyWeapon2:
					case WeaponNames.JettWeapon2:

						return FindAttackerStatValue(StatNames.Weapon2Damage);

					case WeaponNames.Gun:
					case WeaponNames.Spear:
					case WeaponNames.JennyWeapon3:
					case WeaponNames.JettWeapon3:

						return FindAttackerStatValue(StatNames.Weapon3Damage);
				}
			}

			return 0.0f;
		}

		private float FindCurrentWeaponFixedDamageStatValue() {
			// Same weapon-to-slot mapping as FindCurrentWeaponDamageStatValue, but reading the
			// flat-damage slot stats.
			if (attacker is PlayerCharacter) {
				switch (GameApp.data.weapon.CurrentWeaponName) {
					case WeaponNames.Chainsaw:
					case WeaponNames.Katana:
					case WeaponNames.ChainSickle:
					case WeaponNames.JettWeapon1:

						return FindAttackerStatValue(StatNames.FixedWeapon1Damage);

					case WeaponNames.Axe:
					case WeaponNames.Bow:
					case WeaponNames.JennyWeapon2:
					case WeaponNames.JettWeapon2:

						return FindAttackerStatValue(StatNames.FixedWeapon2Damage);

					case WeaponNames.Gun:
					case WeaponNames.Spear:
					case WeaponNames.JennyWeapon3:
					case WeaponNames.JettWeapon3:

						return FindAttackerStatValue(StatNames.FixedWeapon3Damage);
				}
			}

			return 0.0f;
		}

		/// <summary>
		/// Overrides the base damage; LoadDefaultDamage or SetProportionalDamage can overwrite it
		/// again, so the order of these calls decides which value wins.
		/// </summary>
		public void SetCustomDamageValue(int customDamage) {
			defaultDamageValue = customDamage;
		}

		// 히트 데미지 계산
		public void LoadDefaultDamage() {
			// The first linked source found decides the base: core, then gear, then trait, then
			// enhance; only a hitmark with none of them uses this instance's own grade and level.
			if (DataHitmark != null) {
				if (DataHitmark.LinkedCore != CoreNames.None) {
					defaultDamageValue = CalculateCoreDamage();
				} else if (DataHitmark.LinkedGear != GearNames.None) {
					defaultDamageValue = CalculateGearDamage();
				} else if (DataHitmark.LinkedTrait != TraitNames.None) {
					defaultDamageValue = CalculateTraitDamage();
				} else if (DataHitmark.LinkedEnhance != EnhanceNames.None) {
					defaultDamageValue = CalculateWeaponEnhanceDamage();
				} else {
					defaultDamageValue = CalculateHitmarkDamage();
				}

				// The linked-source helpers fall back to 1 rather than 0, so the proportional
				// fallback runs only when HitmarkCalculator itself yields 0 and the hitmark has a
				// non-zero proportional value.
				if (defaultDamageValue == 0 && !Mathf.Approximately(0.0f, DataHitmark.ProportionalValue)) {
					// Called without a custom damage, so a Damage-type proportional hitmark gets a
					// reference of 0 and stays at 0 here.
					defaultDamageValue = CalculateProportionalDamage();
				}
			}
		}

		// 화기 데미지 계산
		public void LoadAdditionalDamageValue() {
			// Must run before CalculateResultDamage: the rate and flat values built here are the
			// starting point of every later calculation and are not recomputed there.
			if (DataHitmark != null) {
				// The rate combines the attacker's total damage stat with core-specific and
				// enhance-specific rates that only certain named hitmarks receive.
				m_defaultDamageRate = FindAttackerStatValue(StatNames.TotalDamage);
				m_defaultDamageRate += CalculateCoreDamageRate();
				m_defaultDamageRate += CalculateEnhanceDamageRate();

				// The flat part combines the flat total damage stat, a share of the attacker's max
				// health and core-specific flat bonuses.
				m_defaultFixedDamage = FindAttackerStatValue(StatNames.FixedTotalDamage);
				m_defaultFixedDamage += CalculateFixedDamageByMaxHealth();
				m_defaultFixedDamage += CalculateCoreFixedDamage();
			}
		}

		/// <summary>
		/// Uses the owned core's grade and level; with game data missing or the core not owned, the
		/// base is 1.
		/// </summary>
		private int CalculateCoreDamage() {
			if (GameApp.data != null) {
				if (GameApp.data.core.ContainsKey(DataHitmark.LinkedCore)) {
					XCore core = GameApp.data.core.Find(DataHitmark.LinkedCore);
					return HitmarkCalculator.CalculateDamage(DataHitmark.Name, core.Grade, core.Level);
				}
			}
			return 1;
		}

		/// <summary>
		/// Gear uses grade 1 with the gear's level, falling back to 1 when game data is missing or
		/// the gear is not owned.
		/// </summary>
		private int CalculateGearDamage() {
			if (GameApp.data != null) {
				if (GameApp.data.gear.ContainsKey(DataHitmark.LinkedGear)) {
					var gear = GameApp.data.gear.Find(DataHitmark.LinkedGear);
					return HitmarkCalculator.CalculateDamage(DataHitmark.Name, 1, gear.Level);
				}
			}
			return 1;
		}

		/// <summary>
		/// No ownership check here: the level comes straight from the enhance data, and only
		/// missing game data gives 1.
		/// </summary>
		private int CalculateWeaponEnhanceDamage() {
			if (GameApp.data != null) {
				int level = GameApp.data.enhance.GetLevel(DataHitmark.LinkedEnhance);
				return HitmarkCalculator.CalculateDamage(DataHitmark.Name, 1, level);
			}
			return 1;
		}

		/// <summary>
		/// Trait damage uses grade 1 and the trait's level, with a base of 1 when the trait is not
		/// present.
		/// </summary>
		private int CalculateTraitDamage() {
			if (GameApp.data != null) {
				if (GameApp.data.trait.ContainsKey(DataHitmark.LinkedTrait)) {
					XCharacterTrait trait = GameApp.data.trait.Find(DataHitmark.LinkedTrait);
					return HitmarkCalculator.CalculateDamage(DataHitmark.Name, 1, trait.Level);
				}
			}
			return 1;
		}

		/// <summary>
		/// Damage is reference × (ProportionalValue + ProportionalAddValue × (level − 1)). With a
		/// reference of 500, value 0.1, add 0.02 and level 3 the factor is 0.14 and the result is
		/// round(70) = 70. A missing attacker or target leaves the reference at 0.
		/// </summary>
		public int CalculateProportionalDamage(int customDamage = 0) {
			int referenceValue = 0;
			switch (DataHitmark.ProportionalType) {
				case ProportionalTypes.Damage:
					referenceValue = customDamage;
					break;

				case ProportionalTypes.Hitmark:
					// Uses the other hitmark's table damage, not a calculated one.
					referenceValue = JsonDataManager.FindHitmarkDataClone(DataHitmark.ProportionalHitmark).Damage;
					break;

				case ProportionalTypes.MaxHealthOfAttacker:
					if (attacker != null) {
						referenceValue = attacker.MyVital.MaxHealth;
					}
					break;

				case ProportionalTypes.CurrentHealthOfAttacker:
					if (attacker != null) {
						referenceValue = attacker.MyVital.CurrentHealth;
					}
					break;

				case ProportionalTypes.MaxHealthOfTarget:
					if (targetVital != null) {
						referenceValue = targetVital.MaxHealth;
					}
					break;

				case ProportionalTypes.CurrentHealthOfTarget:
					if (targetVital != null) {
						referenceValue = targetVital.CurrentHealth;
					}
					break;

				case ProportionalTypes.MaxMana:
					if (attacker != null) {
						referenceValue = attacker.MyVital.MaxMana;
					}
					break;

				case ProportionalTypes.CurrentMana:
					if (attacker != null) {
						referenceValue = attacker.MyVital.CurrentMana;
					}
					break;

				case ProportionalTypes.NormalAttack: {
					if (attacker != null) {
						// Uses the damage the attacker's normal attack entity currently reports; 0
						// when it has none.
						AttackEntity normalAttackEntity = attacker.attackSystem.GetAttackEntity(CharacterAttackTypes.Attack);
						if (normalAttackEntity != null) {
							referenceValue = normalAttackEntity.GetDamage();
						}
					}
				}
				break;

				case ProportionalTypes.SkillAttack: {
					if (attacker != null) {
						AttackEntity skillAttackEntity = attacker.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill);
						if (skillAttackEntity != null) {
							referenceValue = skillAttackEntity.GetDamage();
						}
					}
				}
				break;
			}

			float defaultValue = DataHitmark.ProportionalValue;
			float addValue = DataHitmark.ProportionalAddValue;
			float tempDamage = defaultValue;
			// Level 1 gets exactly the base value and each level above adds ProportionalAddValue
			// once; a level of 0 or below also keeps just the base value.
			if (level > 0) {
				tempDamage += (addValue * (level - 1));
			}

			// Mathf.RoundToInt sends an exact .5 to the even integer, so a product of 2.5 gives 2.
			int damageValue = Mathf.RoundToInt(referenceValue * tempDamage);
			LogInfo("{0}, ReferenceType: {1}, ReferenceHitmark: {2}, ReferenceValue: {3}, CustomDamage: {4}",
				LogString.ToLogString(HitmarkName),
				DataHitmark.ProportionalType,
				LogString.ToLogString(DataHitmark.ProportionalHitmark),
				referenceValue,
				StringGetter.ToSelectString((referenceValue * tempDamage))
				);
			return damageValue;
		}

		/// <summary>
		/// Plain hitmarks use this instance's grade and level; Reset does not clear grade, so it
		/// carries over between hits unless set again.
		/// </summary>
		private int CalculateHitmarkDamage() {
			if (DataHitmark != null) {
				return HitmarkCalculator.CalculateDamage(DataHitmark.Name, grade, level);
			}
			return 0;
		}

		/// <summary>
		/// Adds the rate bonuses that depend on how the hit was delivered. Normal, charge and skill
		/// methods and their projectile forms first require CheckPlayerAttackHitmark, so hits
		/// linked to a core, gear, stack or trait get no rate from them, while sub-weapon and dash
		/// forms add theirs regardless. For a summon attacker the player's matching stats and
		/// SummonDamage are added on top. It adds with +=, so it must run after the accumulator is
		/// seeded from the cached baseline.
		/// </summary>
		private void CalculateDamageRateByMethod() {
			if (DataHitmark == null) {
				return;
			}

			switch (DataHitmark.AttackMethod) {
				case AttackMethods.NormalAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					// Weapon rate is the general weapon stat plus the equipped weapon's slot stat;
					// for example 0.1 + 0.15 with an attack damage of 0.05 adds 0.3 to the rate.
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					float attackDamageValue = FindAttackerStatValue(StatNames.AttackDamage);
					// Summons add the player's weapon, summon and attack-damage rates to their
					// own.
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						attackDamageValue += FindPlayerStatValue(StatNames.AttackDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (attackDamageValue > 0) {
						LogInfo("{0}, 일반 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(attackDamageValue));
					}

					m_additionalDamageRate += weaponDamageValue + attackDamageValue;
				}
				break;

				case AttackMethods.ChargeAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					// Charge hits count both the general attack rate and the charge rate.
					float chargeDamageValue = FindAttackerStatValue(StatNames.AttackDamage) + FindAttackerStatValue(StatNames.ChargeDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						chargeDamageValue += FindPlayerStatValue(StatNames.AttackDamage) + FindPlayerStatValue(StatNames.ChargeDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (chargeDamageValue > 0) {
						LogInfo("{0}, 차지 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(chargeDamageValue));
					}

					m_additionalDamageRate += weaponDamageValue + chargeDamageValue;
				}
				break;

				case AttackMethods.SkillAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					float skillDamageValue = FindAttackerStatValue(StatNames.SkillDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						skillDamageValue += FindPlayerStatValue(StatNames.SkillDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (skillDamageValue > 0) {
						LogInfo("{0}, 스킬 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(skillDamageValue));
					}

					m_additionalDamageRate += weaponDamageValue + skillDamageValue;
				}
				break;

				case AttackMethods.SubWeaponAttack: {
					m_additionalDamageRate += FindAttackerStatValue(StatNames.SubWeaponDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						m_additionalDamageRate += FindPlayerStatValue(StatNames.SubWeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
					}

					if (m_additionalDamageRate > 0) {
						LogInfo("{0}, 보조무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(m_additionalDamageRate));
					}
				}
				break;

				case AttackMethods.DashAttack: {
					m_additionalDamageRate += FindAttackerStatValue(StatNames.DashAttackDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						m_additionalDamageRate += FindPlayerStatValue(StatNames.DashAttackDamage) + FindPlayerStatValue(StatNames.SummonDamage);
					}

					if (m_additionalDamageRate > 0) {
						LogInfo("{0}, 대시 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(m_additionalDamageRate));
					}
				}
				break;

				// Projectile forms add the projectile rate to the stats of the matching melee
				// form.
				case AttackMethods.ProjectileNormal: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					float generalAttackDamage = FindAttackerStatValue(StatNames.AttackDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.ProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						generalAttackDamage += FindPlayerStatValue(StatNames.AttackDamage);
						projectileDamage += FindPlayerStatValue(StatNames.ProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (generalAttackDamage > 0) {
						LogInfo("{0}, 일반 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(generalAttackDamage));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalDamageRate += weaponDamageValue + generalAttackDamage + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileCharge: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					float generalAttackDamage = FindAttackerStatValue(StatNames.AttackDamage);
					float chargeDamage = FindAttackerStatValue(StatNames.ChargeDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.ProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						generalAttackDamage += FindPlayerStatValue(StatNames.AttackDamage);
						chargeDamage += FindPlayerStatValue(StatNames.ChargeDamage);
						projectileDamage += FindPlayerStatValue(StatNames.ProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (generalAttackDamage > 0) {
						LogInfo("{0}, 일반 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(generalAttackDamage));
					}

					if (chargeDamage > 0) {
						LogInfo("{0}, 차지 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(chargeDamage));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalDamageRate += weaponDamageValue + generalAttackDamage + chargeDamage + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileSkill: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.WeaponDamage) + FindCurrentWeaponDamageStatValue();
					float skillDamageValue = FindAttackerStatValue(StatNames.SkillDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.ProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.WeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						skillDamageValue += FindPlayerStatValue(StatNames.SkillDamage);
						projectileDamage += FindPlayerStatValue(StatNames.ProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (skillDamageValue > 0) {
						LogInfo("{0}, 스킬 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(skillDamageValue));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalDamageRate += weaponDamageValue + skillDamageValue + projectileDamage;
				}
				break;

				// Sub-weapon and dash projectiles skip CheckPlayerAttackHitmark, like their melee
				// forms.
				case AttackMethods.ProjectileSubWeapon: {
					float subWeaponDamageValue = FindAttackerStatValue(StatNames.SubWeaponDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.ProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						subWeaponDamageValue += FindPlayerStatValue(StatNames.SubWeaponDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						projectileDamage += FindPlayerStatValue(StatNames.ProjectileDamage);
					}

					if (subWeaponDamageValue > 0) {
						LogInfo("{0}, 보조무기 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(subWeaponDamageValue));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalDamageRate += subWeaponDamageValue + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileDash: {
					float dashDamageValue = FindAttackerStatValue(StatNames.DashAttackDamage);
					float projectileDamageValue = FindAttackerStatValue(StatNames.ProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						dashDamageValue += FindPlayerStatValue(StatNames.DashAttackDamage) + FindPlayerStatValue(StatNames.SummonDamage);
						projectileDamageValue += FindPlayerStatValue(StatNames.ProjectileDamage);
					}

					if (dashDamageValue > 0) {
						LogInfo("{0}, 대시 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(dashDamageValue));
					}

					if (projectileDamageValue > 0) {
						LogInfo("{0}, 발사체 공격 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamageValue));
					}

					m_additionalDamageRate += dashDamageValue + projectileDamageValue;
				}
				break;
			}
		}

		/// <summary>
		/// Flat-damage counterpart of CalculateDamageRateByMethod: it reads the Fixed stats and
		/// adds to m_additionalFixedDamage, which joins the base before any rate multiplies it. The
		/// same CheckPlayerAttackHitmark gate and summon additions apply per method.
		/// </summary>
		private void CalculateFixedDamageRateByMethod() {
			if (DataHitmark == null) {
				return;
			}

			switch (DataHitmark.AttackMethod) {
				case AttackMethods.NormalAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					// For example a base of 100 with 10 flat weapon damage and 5 flat attack
					// damage gives 115 before the rate factor.
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					float attackDamageValue = FindAttackerStatValue(StatNames.FixedAttackDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						attackDamageValue += FindPlayerStatValue(StatNames.FixedAttackDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (attackDamageValue > 0) {
						LogInfo("{0}, 일반 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(attackDamageValue));
					}

					m_additionalFixedDamage += weaponDamageValue + attackDamageValue;
				}
				break;

				case AttackMethods.ChargeAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					// For the attacker, flat charge hits combine flat attack and flat charge
					// damage into one value.
					float chargeDamageValue = FindAttackerStatValue(StatNames.FixedAttackDamage) + FindAttackerStatValue(StatNames.FixedChargeDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						chargeDamageValue += FindPlayerStatValue(StatNames.FixedAttackDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (chargeDamageValue > 0) {
						LogInfo("{0}, 차지 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(chargeDamageValue));
					}

					m_additionalFixedDamage += weaponDamageValue + chargeDamageValue;
				}
				break;

				case AttackMethods.SkillAttack: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					float skillDamageValue = FindAttackerStatValue(StatNames.FixedSkillDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						skillDamageValue += FindPlayerStatValue(StatNames.FixedSkillDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (skillDamageValue > 0) {
						LogInfo("{0}, 스킬 공격 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(skillDamageValue));
					}

					m_additionalFixedDamage += weaponDamageValue + skillDamageValue;
				}
				break;

				case AttackMethods.SubWeaponAttack: {
					float subWeaponDamageValue = FindAttackerStatValue(StatNames.FixedSubWeaponDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						subWeaponDamageValue += FindPlayerStatValue(StatNames.FixedSubWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
					}

					if (subWeaponDamageValue > 0) {
						LogInfo("{0}, 보조무기 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(subWeaponDamageValue));
					}

					m_additionalFixedDamage += subWeaponDamageValue;
				}
				break;

				case AttackMethods.DashAttack: {
					float dashDamageValue = FindAttackerStatValue(StatNames.FixedDashAttackDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						dashDamageValue += FindPlayerStatValue(StatNames.FixedDashAttackDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
					}

					if (dashDamageValue > 0) {
						LogInfo("{0}, 대시 피해량 : {1}", LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(dashDamageValue));
					}

					m_additionalFixedDamage += dashDamageValue;
				}
				break;

				case AttackMethods.ProjectileNormal: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					float generalAttackDamage = FindAttackerStatValue(StatNames.FixedAttackDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.FixedProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						generalAttackDamage += FindPlayerStatValue(StatNames.FixedAttackDamage);
						projectileDamage += FindPlayerStatValue(StatNames.FixedProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (generalAttackDamage > 0) {
						LogInfo("{0}, 일반 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(generalAttackDamage));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalFixedDamage += weaponDamageValue + generalAttackDamage + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileCharge: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					// For projectile charge the flat attack and flat charge stats are summed into
					// one value, which the log reports as charge damage.
					float generalAttackDamage = FindAttackerStatValue(StatNames.FixedAttackDamage) + FindAttackerStatValue(StatNames.FixedChargeDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.FixedProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						generalAttackDamage += FindPlayerStatValue(StatNames.FixedAttackDamage);
						projectileDamage += FindPlayerStatValue(StatNames.FixedProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (generalAttackDamage > 0) {
						LogInfo("{0}, 차지 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(generalAttackDamage));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalFixedDamage += weaponDamageValue + generalAttackDamage + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileSkill: {
					if (CheckPlayerAttackHitmark() == false) {
						return;
					}
					float weaponDamageValue = FindAttackerStatValue(StatNames.FixedWeaponDamage) + FindCurrentWeaponFixedDamageStatValue();
					float skillDamageValue = FindAttackerStatValue(StatNames.FixedSkillDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.FixedProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						weaponDamageValue += FindPlayerStatValue(StatNames.FixedWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						skillDamageValue += FindPlayerStatValue(StatNames.FixedSkillDamage);
						projectileDamage += FindPlayerStatValue(StatNames.FixedProjectileDamage);
					}

					if (weaponDamageValue > 0) {
						LogInfo("{0}, 무기 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(weaponDamageValue));
					}

					if (skillDamageValue > 0) {
						LogInfo("{0}, 스킬 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(skillDamageValue));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalFixedDamage += weaponDamageValue + skillDamageValue + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileSubWeapon: {
					float subWeaponDamageValue = FindAttackerStatValue(StatNames.FixedSubWeaponDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.FixedProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						subWeaponDamageValue += FindPlayerStatValue(StatNames.FixedSubWeaponDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						projectileDamage += FindPlayerStatValue(StatNames.FixedProjectileDamage);
					}

					if (subWeaponDamageValue > 0) {
						LogInfo("{0}, 보조무기 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(subWeaponDamageValue));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalFixedDamage += subWeaponDamageValue + projectileDamage;
				}
				break;

				case AttackMethods.ProjectileDash: {
					float dashDamageValue = FindAttackerStatValue(StatNames.FixedDashAttackDamage);
					float projectileDamage = FindAttackerStatValue(StatNames.FixedProjectileDamage);
					if (attacker != null && attacker.Type == CharacterTypes.Summon) {
						dashDamageValue += FindPlayerStatValue(StatNames.FixedDashAttackDamage) + FindPlayerStatValue(StatNames.FixedSummonDamage);
						projectileDamage += FindPlayerStatValue(StatNames.FixedProjectileDamage);
					}

					if (dashDamageValue > 0) {
						LogInfo("{0}, 대시 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(dashDamageValue));
					}

					if (projectileDamage > 0) {
						LogInfo("{0}, 발사체 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(projectileDamage));
					}

					m_additionalFixedDamage += dashDamageValue + projectileDamage;
				}
				break;
			}
		}

		/// <summary>
		/// Adds max health × MaxHealthAttackDamage as flat damage: 1000 max health and 0.02 give
		/// 20. A stat of 0 or below adds nothing.
		/// </summary>
		private float CalculateFixedDamageByMaxHealth() {
			if (attacker != null) {
				float additionalFixedDamageRate = FindAttackerStatValue(StatNames.MaxHealthAttackDamage);
				if (additionalFixedDamageRate > 0.0f) {
					LogInfo("{0}, 최대 체력:{1}, 최대 체력 비례 추가 비율 피해량: {2} >> {3}",
						LogString.ToNameLogString(HitmarkName),
						attacker.MyVital.MaxHealth,
						LogString.ToStatString(additionalFixedDamageRate),
						attacker.MyVital.MaxHealth * additionalFixedDamageRate);
					return attacker.MyVital.MaxHealth * additionalFixedDamageRate;
				}
			}
			return 0.0f;
		}

		/// <summary>
		/// Named ignition explosion hitmarks get their own rate stat, and every hit also gains
		/// TotalDamageByIgnitionCore once per owned ignition core: 3 cores at 0.05 add 0.15.
		/// </summary>
		private float CalculateCoreDamageRate() {
			float additionalDamageRate = 0.0f;

			switch (DataHitmark.Name) {
				case HitmarkNames.IgnitionExplosionProjectile: {
					additionalDamageRate += FindAttackerStatValue(StatNames.IgnitionExplosionDamage);
				}
				break;

				case HitmarkNames.IgnitionChainExplosionProjectile: {
					additionalDamageRate += FindAttackerStatValue(StatNames.IgnitionChainExplosionDamage);
				}
				break;
			}

			float totalDamageByIgnitionCore = FindAttackerStatValue(StatNames.TotalDamageByIgnitionCore);
			if (totalDamageByIgnitionCore > 0) {
				var cores = GameApp.data.core.FindCoresByType(CoreTypes.Ignition);
				if (cores != null) {
					additionalDamageRate += totalDamageByIgnitionCore * cores.Length;
				}
			}

			return additionalDamageRate;
		}

		/// <summary>
		/// The hitmark-name switch and the linked-core switch are independent, so a single hit can
		/// collect a bonus from each.
		/// </summary>
		private float CalculateCoreFixedDamage() {
			float additionalFixedDamage = 0.0f;

			switch (DataHitmark.Name) {
				case HitmarkNames.ElectricChainLightingProjectile:
				case HitmarkNames.ElectricChainLightingAnotherProjectile: {
					additionalFixedDamage += FindAttackerStatValue(StatNames.ElectricChainLightingFixedDamage);
				}
				break;
			}

			switch (DataHitmark.LinkedCore) {
				case CoreNames.FlameCannon: {
					additionalFixedDamage += FindAttackerStatValue(StatNames.IgnitionFixedFlameCannonDamage);
				}
				break;

				case CoreNames.GuidedFlameMissileSkill: {
					additionalFixedDamage += FindAttackerStatValue(StatNames.IgnitionFixedGuidedFlameMissileSkillDamage);
				}
				break;
			}

			return additionalFixedDamage;
		}

		/// <summary>
		/// Each listed hitmark assigns exactly one stat; the two fire hitmarks are listed but leave
		/// the rate at 0, as does any hitmark not listed.
		/// </summary>
		private float CalculateEnhanceDamageRate() {
			float additionalDamageRate = 0.0f;

			switch (DataHitmark.Name) {
				case HitmarkNames.BladeRiftProjectile: {
					additionalDamageRate = FindAttackerStatValue(StatNames.BladeRiftDamage);
				}
				break;

				case HitmarkNames.ChainRakeProjectile: {
					additionalDamageRate = FindAttackerStatValue(StatNames.ChainRakeDamage);
				}
				break;

				case HitmarkNames.ChainRakeReturnProjectile: {
					additionalDamageRate = FindAttackerStatValue(StatNames.ChainRakeDamage);
				}
				break;

				case HitmarkNames.DeadlyPoison: {
					additionalDamageRate = FindAttackerStatValue(StatNames.DeadlyPoisonDamage);
				}
				break;

				case HitmarkNames.ChainRakeFire:
				case HitmarkNames.ChainRakeReturnFire: {
				}
				break;
			}

			return additionalDamageRate;
		}

		/// <summary>
		/// Computes resultDamageValue from the same base, baseline, method and enhance-buff bonuses
		/// as CalculateResultDamage, but without target-dependent bonuses, critical roll, charge or
		/// reduction. It uses m_criticalDamageRate as it stands, which is 0 after Reset but keeps
		/// the last rolled bonus after CalculateResultDamage. DataHitmark must be set, and attacker
		/// too for self-damage hitmarks, since both are dereferenced.
		/// </summary>
		public void CalculateResultDamageToText() {
			// 기본 피해 증가
			if (DataHitmark.IsDamageSelf == false) {
				m_additionalDamageRate = m_defaultDamageRate;
				m_additionalFixedDamage = m_defaultFixedDamage;
			} else {
				LogInfo("스스로를 공격하는 피해는 기본 피해 증가를 사용하지 않는다. {0}, {1}", LogString.ToLogString(HitmarkName), LogString.ToLogString(attacker.Name));
				m_additionalDamageRate = 0;
				m_additionalFixedDamage = 0;
			}

			// 공격 방식에 따른 피해 증가
			CalculateDamageRateByMethod();

			// 공격 방식에 따른 고정 피해 증가
			CalculateFixedDamageRateByMethod();

			// 스킬 강화 버프에 따른 추가 피해 계산
			CalculateEnhanceBuffDamageValue();

			// Example: base 100, flat 20, rate 0.5 and a critical rate of 0 give ceil(120 × 1.5) =
			// 180.
			float damage = defaultDamageValue + m_additionalFixedDamage;
			float damageRate = (1.0f + m_additionalDamageRate) * (1.0f + m_criticalDamageRate);
			resultDamageValue = Mathf.CeilToInt(damage * damageRate);
		}

		public void CalculateResultDamage() {
			// Each missing prerequisite logs an error and returns without touching
			// resultDamageValue, so a caller reading it afterwards sees whatever the previous
			// calculation left.
			if (DataHitmark == null) {
				Log.Error("피해량 계산을 할 수 없습니다. 히트가 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
				return;
			}

			if (attacker == null) {
				Log.Error("피해량 계산시 공격자가 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
				return;
			}

			if (targetVital == null) {
				Log.Error("피해량 계산시 타겟 바이탈이 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
				return;
			}

			// 피해 무한
			if (TryInfinityDamage()) {
				return;
			}

			// 발사체 무적
			if (TryImmunityProjectileDamage()) {
				return;
			}

			// 기본 피해 증가
			if (DataHitmark.IsDamageSelf == false) {
				// Seeding comes first because every step below adds to these accumulators rather
				// than assigning them.
				m_additionalDamageRate = m_defaultDamageRate;
				m_additionalFixedDamage = m_defaultFixedDamage;
			} else {
				LogInfo("스스로를 공격하는 피해는 기본 피해 증가를 사용하지 않는다. {0}, {1}", LogString.ToLogString(HitmarkName), LogString.ToLogString(attacker.Name));
				m_additionalDamageRate = 0;
				m_additionalFixedDamage = 0;
			}

			// 비례 피해량 설정 (목표 체력 비례)
			SetProportionalDamage();

			// 공격 방식에 따른 피해 증가
			CalculateDamageRateByMethod();

			// 공격 방식에 따른 고정 피해 증가
			CalculateFixedDamageRateByMethod();

			// 공격 당한 대상에게 추가 피해
			CalculateDamageAtCrowdControl();

			// 상태이상을 걸려있는 적에게 추가 피해
			CalculateDamageAtStateEffect();

			// 출혈 상태 피해 추가
			CalculateBleedingDamage();

			// 마지막 공격 추가 피해
			CalculatePowerAttackDamageValue();

			// 공격자 체력 비례 피해 증가 계산
			CalculateOwnerHealthDamageValue();

			// 목표의 체력 비례 피해 증가 계산
			CalculateTargetHealthDamageValue();

			// 취약 (피해 증가) 추가 피해 계산
			CalculateWeaknessDamageValue();

			// 공격자와 목표의 거리 비례 피해 계산
			CalculateDistanceDamageValue();

			// 관통 피해 증가 계산
			CalculatePierceDamageValue();

			// 스킬 '연쇄' 추가 피해 계산
			CalculateSkillAnotherDamageValue();

			// 적(피격자)이 비행 상태
			CalculateSkillDamageToAirValue();

			// 스킬 '연속' 추가 피해 계산
			CalculateSkillContinuousDamageValue();

			// 스킬 강화 버프에 따른 추가 피해
			CalculateEnhanceBuffDamageValue();

			// 코어 추가 피해 계산
			CalculateCoreDamageValue();

			// 점화 코어의 '화상' 버프의 피해량과 추가 피해 계산
			CalculateBurnDamageValue();

			// 저항 (피해 감소) 추가 피해 계산
			CalculateResistanceDamageValue();

			// 방어막 관통 피해 계산
			CalculatePenetrationDamageValue();

			// 치명타 계산
			isCritical = TryCritical();

			// 치명타 피해 계산
			m_criticalDamageRate = 0.0f;
			// The critical rate is cleared just above, so a non-critical hit does not keep the
			// previous hit's bonus; only a successful roll adds to it.
			if (isCritical) {
				CalculateCriticalDamageValue();
			}

			// 차지 공격이고 차지율이 제약 시간 이상이라면 차지율 적용
			CalculateChargeDamageValue();

			// 최종 피해량 계산
			float attackFixedDamageValue = defaultDamageValue + m_additionalFixedDamage;
			// Rate and critical multiply separately: base 100, flat 20, rate 0.5 and critical 0.5
			// give ceil(120 × 1.5 × 1.5) = 270.
			float attackRateDamageValue = (1.0f + m_additionalDamageRate) * (1.0f + m_criticalDamageRate);

			int damageResult = 0;
			// isChargeAttack is set only inside CalculateChargeDamageValue and is cleared by
			// Reset.
			if (isChargeAttack) {
				// Charge scales the whole pre-reduction value: the 270 above with a charge of 0.5
				// gives 135.
				damageResult = Mathf.CeilToInt(attackFixedDamageValue * attackRateDamageValue * chargeValue);
			} else {
				damageResult = Mathf.CeilToInt(attackFixedDamageValue * attackRateDamageValue);
			}
			// Reduction is built from the pre-reduction integer, because the health-based flat
			// reduction is capped as a share of it.
			CalculateReductionDamageValue(damageResult);

			// The rate part applies first and the flat part after: 200 damage, a 0.25 rate and 10
			// flat give round(150 − 10) = 140.
			m_reductionDamageValue = Mathf.RoundToInt((damageResult * (1.0f - m_reductionDamageRate)) - m_reductionFixedDamage);
			// Reduction can never take the hit below 30% of its pre-reduction value: at 100
			// damage, a 0.5 rate and 30 flat give 20, which is raised to 30, while a 0.2 rate and
			// 10 flat give 70, which stands.
			if (m_reductionDamageValue < damageResult * 0.3f) {
				damageResult = Mathf.RoundToInt(damageResult * 0.3f);
			} else {
				damageResult = m_reductionDamageValue;
			}

			LogInfo("{0}, {1}, ((기본 피해량: {2} + 추가 피해량: {3}) * (1 + 추가 비율 피해량 {4})) * (1 - 치명타 피해량 {5}) * 충전량: {6} * (1 - 비율 피해 감소량: {7}) - 고정 피해 감소량: {8} = {9}",
				LogString.ToNameLogString(HitmarkName),
				LogString.ToLogString(AttackMethod),
				LogString.ToHitmarkString(defaultDamageValue),
				LogString.ToStatString(m_additionalFixedDamage),
				LogString.ToStatString(m_additionalDamageRate),
				LogString.ToStatString(m_criticalDamageRate),
				LogString.ToStatString(chargeValue),
				StringGetter.ToErrorPercentString(m_reductionDamageRate),
				StringGetter.ToErrorString(m_reductionFixedDamage),
				LogString.ToHitmarkString(damageResult, defaultDamageValue));

			if (attacker != null) {
				LogInfo("{0}, 공격자: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToLogString(attacker.Name));
			}

			if (targetCharacter != null) {
				LogInfo("{0}, 피격자: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToLogString(targetCharacter.Name));
			}
			// resultDamageValue is written only here, so the early returns above leave it
			// untouched, except for projectile immunity which sets it to 0.
			resultDamageValue = damageResult;
		}

		private bool TryInfinityDamage() {
			return false;
		}

		/// <summary>
		/// Projectile-delivered methods deal nothing to a target whose DamagableProjectile state is
		/// blocked; melee methods, and hits on a vital with no owning character, are not stopped
		/// here.
		/// </summary>
		private bool TryImmunityProjectileDamage() {
			if (targetCharacter != null) {
				switch (AttackMethod) {
					case AttackMethods.ProjectileNormal:
					case AttackMethods.ProjectileCharge:
					case AttackMethods.ProjectileSkill:
					case AttackMethods.ProjectileSubWeapon:
					case AttackMethods.ProjectileDash: {
						if (targetCharacter.IsBlockedState(BuffState.DamagableProjectile)) {
							resultDamageValue = 0;
							LogInfo("{0}, 발사체 피해 무효화", LogString.ToNameLogString(HitmarkName));
							return true;
						}
					}
					break;
				}
			}

			return false;
		}

		// 비례 피해량 설정
		public void SetProportionalDamage() {
			// Only the two target-health types are handled; any other type returns without
			// touching defaultDamageValue. The growth formula matches CalculateProportionalDamage:
			// 2000 current health, value 0.05, add 0.01 and level 2 make the base round(2000 ×
			// 0.06) = 120.
			int referenceValue = 0;
			switch (DataHitmark.ProportionalType) {
				case ProportionalTypes.MaxHealthOfTarget:
					if (targetVital != null) {
						referenceValue = targetVital.MaxHealth;
					}
					break;
				case ProportionalTypes.CurrentHealthOfTarget:
					if (targetVital != null) {
						referenceValue = targetVital.CurrentHealth;
					}
					break;
				default:
					return;
			}

			float defaultValue = DataHitmark.ProportionalValue;
			float addValue = DataHitmark.ProportionalAddValue;
			float tempDamage = defaultValue;
			if (level > 0) {
				tempDamage += (addValue * (level - 1));
			}

			defaultDamageValue = Mathf.RoundToInt(referenceValue * tempDamage);
			LogInfo("{0}, ReferenceType: {1}, ReferenceHitmark: {2}, ReferenceValue: {3}, CustomDamage: {4}",
				LogString.ToLogString(HitmarkName),
				DataHitmark.ProportionalType,
				LogString.ToLogString(DataHitmark.ProportionalHitmark),
				referenceValue,
				StringGetter.ToSelectString(referenceValue * tempDamage)
				);
		}

		// 군중 제어 공격 당한 대상에게 추가 필요
		private void CalculateDamageAtCrowdControl() {
			if (targetCharacter == null) {
				return;
			}

			if (attacker == null) {
				return;
			}

			// Applies only while the target cannot move; stat values of 0 or below are ignored.
			if (targetCharacter.IsBlockedState(BuffState.Move) == false) {
				return;
			}

			float additionalDamageRate = attacker.statSystem.FindValue(StatNames.AdditionalDamageAtCrowdControl);
			if (additionalDamageRate > 0) {
				m_additionalDamageRate += additionalDamageRate;

				LogInfo("{0}, 이동불가인 적에게 가하는 추가 비율 피해량: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(additionalDamageRate));
			}
		}

		// 상태이상을 걸려있는 적에게 추가 피해
		private void CalculateDamageAtStateEffect() {
			if (targetCharacter == null) {
				return;
			}

			if (attacker == null) {
				return;
			}

			// The bonus scales with the number of state-effect buffs on the target: 0.05 per
			// effect with 3 effects adds 0.15. A missing stat, or one still at its default value,
			// adds nothing.
			CharacterStat statByState = attacker.statSystem.Find(StatNames.AdditionalDamageAtStateEffect);
			if (statByState == null) {
				return;
			}

			if (statByState.IsDefaultValue) {
				return;
			}

			int count = targetCharacter.buffSystem.GetStateEffectBuffCount();
			m_additionalDamageRate += (statByState.Value * count);

			LogInfo("{0}, 상태이상인 적에게 가하는 추가 비율 피해량: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(statByState.Value * count));
		}

		// 출혈 상태 피해 추가
		private void CalculateBleedingDamage() {
			// Reads BleedingWeakness from the target, not the attacker, and applies it only to
			// hitmarks in HitmarkEx.BleedingHitmark; the loop stops at the first match, so the
			// bonus is added once.
			if (targetCharacter != null) {
				float value = targetCharacter.statSystem.FindValue(StatNames.BleedingWeakness);
				if (value > 0.0f) {
					for (int i = 0; i < HitmarkEx.BleedingHitmark.Length; ++i) {
						if (HitmarkName == HitmarkEx.BleedingHitmark[i]) {
							m_additionalDamageRate += value;

							LogInfo("{0}, 출혈 추가 비율 피해량: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(value));
							break;
						}
					}
				}
			}
		}

		// 공격과 발사체 달성의 일반공격이며 강 공격일 때 추가 피해
		private void CalculatePowerAttackDamageValue() {
			if (attacker != null) {
				// Only normal and projectile-normal hits that IsPowerAttack accepts get both a
				// rate and a flat bonus; each is added only when positive.
				if ((AttackMethod == AttackMethods.NormalAttack) || (AttackMethod == AttackMethods.ProjectileNormal)) {
					if (IsPowerAttack) {
						float powerAttackDamage = FindAttackerStatValue(StatNames.PowerAttackDamage);
						float fixedPowerAttackDamage = FindAttackerStatValue(StatNames.FixedPowerAttackDamage);
						if (powerAttackDamage > 0.0f) {
							LogInfo("{0}, 강한 공격 추가 비율 피해량: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(powerAttackDamage));
							m_additionalDamageRate += powerAttackDamage;
						}

						if (fixedPowerAttackDamage > 0.0f) {
							LogInfo("{0}, 강한 공격 추가 고정 피해량: {1}", LogString.ToNameLogString(HitmarkName), fixedPowerAttackDamage);
							m_additionalFixedDamage += fixedPowerAttackDamage;
						}
					}
				}
			}
		}

		// 공격자 체력 비례 피해 증가 계산
		private void CalculateOwnerHealthDamageValue() {
			if (attacker != null) {
				// Requires health to be exactly full; one point below max gives no bonus.
				if (attacker.MyVital.CurrentHealth == attacker.MyVital.MaxHealth) {
					float additionalDamage = FindAttackerStatValue(StatNames.WeaponDamageAtOwnerMaxHealth);
					if (additionalDamage > 0.0f) {
						LogInfo("{0}, 공격자 최대 체력일 때 추가 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(additionalDamage));
						m_additionalDamageRate += additionalDamage;
					}
				}
			}
		}

		// 공격 대상 최대 체력 비례 피해 증가 계산
		private void CalculateTargetHealthDamageValue() {
			// The thresholds stack: a target at 35% health gets both the below-half and the
			// below-40% bonuses.
			if (targetVital == null) {
				return;
			}

			// 체력 50% 이하 적 피해량 증가
			if (targetVital.HealthRate < 0.5f) {
				float damage = FindAttackerStatValue(StatNames.TotalDamageBelowHalfHealth);
				if (damage > 0.0f) {
					LogInfo("{0}, 적 체력 50% 이하 추가 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
					m_additionalDamageRate += damage;
				}
			}

			// 체력 40% 이하 적 피해량 증가
			if (targetVital.HealthRate < 0.4f) {
				float damage = FindAttackerStatValue(StatNames.TotalDamageBelowFortyHealth);
				if (damage > 0) {
					LogInfo("{0}, 적 체력 40% 이하 추가 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
					m_additionalDamageRate += damage;
				}
			}

			// 잃은 체력 비례 스킬 피해 증가
			if (targetVital.HealthRate < 1.0f && XAttackComparer.IsSkill(AttackMethod)) {
				// Skill hits add flat damage from the target's missing health: 1000 max, 400
				// current and a 0.05 stat add ceil(600 × 0.05) = 30.
				float damage = FindAttackerStatValue(StatNames.MissingHealthSkillDamage);
				if (damage > 0.0f) {
					var missingHealth = (float)(targetVital.MaxHealth - targetVital.CurrentHealth);
					var additionalFixedDamage = Mathf.CeilToInt(missingHealth * damage);

					LogInfo("{0}, 잃은 체력 비례 스킬공격 추가 비율 피해량 : {1} * {2} = {3}", LogString.ToNameLogString(HitmarkName),
						LogString.ToStatString(damage),
						LogString.ToStatString(missingHealth),
						LogString.ToStatString(additionalFixedDamage));

					m_additionalFixedDamage += additionalFixedDamage;
				}
			}
		}

		private void CalculateWeaknessDamageValue() {
			// 모든 피해의 받게 되는 피해 증가
			float damage = FindTargetCharacterStatValue(StatNames.Weakness);
			if (damage > 0.0f) {
				m_additionalDamageRate += damage;

				LogInfo("{0}, 약화 (피해 증가) 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
			}

			// 스킬 피해로 받게 되는 피해 증가
			if (DataHitmark != null) {
				switch (DataHitmark.AttackMethod) {
					case AttackMethods.SkillAttack:
					case AttackMethods.ProjectileSkill: {
						damage = FindTargetCharacterStatValue(StatNames.SkillWeakness);
						if (damage > 0.0f) {
							m_additionalDamageRate += damage;
							LogInfo("{0}, 스킬 약화 (피해 증가) 비율 피해량 : {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
						}
					}
					break;
				}
			}
		}

		// 공격자와 목표의 거리 비례 피해 계산
		protected void CalculateDistanceDamageValue() {
			// 거리 계산을 위한 공격 발사체가 없이 히트시
			if (attackProjectile == null) {
				// Hits without a projectile have no travelled distance, so they get nothing here.
				return;
			}

			// The distance stat applies only to attack methods listed in its stat data.
			if (CheckStatContainsAttackMethod(StatNames.DistanceAttackDamage) == false) {
				return;
			}

			float distanceAttackDamageValue = FindAttackerStatValue(StatNames.DistanceAttackDamage);
			float distanceMaxAttackDamageValue = FindAttackerStatValue(StatNames.DistanceMaxAttackDamage);
			// Distance is floored to whole units before scaling: 12.7 units at 0.01 per unit give
			// 0.12, which a cap of 0.1 clamps to 0.1. A cap of 0 or below means no cap.
			float distance = Mathf.FloorToInt(attackProjectile.MoveDistance);
			float result = distanceAttackDamageValue * distance;
			if (result > 0) {
				if (distanceMaxAttackDamageValue > 0) {
					result = Mathf.Clamp(result, 0, distanceMaxAttackDamageValue);
				}
				LogInfo("{0}, 적과의 거리: {1}, 거리 1당 피해량: {2}, 적용되는 최종 거리별 추가 비율 피해량: {3}",
					LogString.ToNameLogString(HitmarkName),
					distance,
					LogString.ToStatString(distanceAttackDamageValue),
					LogString.ToStatString(result));

				m_additionalDamageRate += result;
			}
		}

		// 관통 피해 증가 계산
		private void CalculatePierceDamageValue() {
			if (attacker == null) {
				return;
			}

			if (attackProjectile == null) {
				return;
			}

			// Each target already passed through adds the stat once: two pierces at 0.05 add 0.1.
			// A pierce stat still at its default value adds nothing.
			if (attackProjectile.ThroughCount == 0) {
				return;
			}

			if (!attacker.statSystem.ContainsKey(StatNames.PierceAttackDamage)) {
				return;
			}

			CharacterStat stat = attacker.statSystem.Find(StatNames.PierceAttackDamage);
			if (!stat.IsDefaultValue) {
				float statValue = stat.Value;
				float result = attackProjectile.ThroughCount * statValue;
				LogInfo("{0}, 발사체 관통 피해 증가! 관통 수:{1} * 스탯:{2} = 비율 피해량:{3}",
					LogString.ToNameLogString(HitmarkName),
					attackProjectile.ThroughCount,
					statValue,
					LogString.ToStatString(result));

				m_additionalDamageRate += result;
			}
		}

		// 스킬 '연쇄' 추가 피해 계산
		private void CalculateSkillAnotherDamageValue() {
			// Chain bonuses apply only to player skill hits carried by an Another-type projectile
			// with a positive chain count; the flat part is added even when it is 0.
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			if (anotherCount <= 0) {
				return;
			}

			if (attackProjectile == null) {
				return;
			}

			if (attackProjectile.ProjectileType != ProjectileTypes.Another) {
				return;
			}

			switch (DataHitmark.AttackMethod) {
				case AttackMethods.SkillAttack:
				case AttackMethods.ProjectileSkill: {
					float fixedDamage = attacker.statSystem.FindValueToInt(StatNames.FixedSkillAnotherDamage);
					m_additionalFixedDamage += fixedDamage;
					if (fixedDamage > 0) {
						LogInfo("{0}, 연쇄 스킬 발사체 고정 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							fixedDamage);
					}

					float damageRate = attacker.statSystem.FindValue(StatNames.SkillAnotherDamage);
					float maxDamageRate = attacker.statSystem.FindValue(StatNames.MaxSkillAnotherDamage);
					// The rate grows per chain but is capped: 0.1 per chain at 3 chains is 0.3,
					// limited to 0.25 by a 0.25 max. A max of 0 gives a result of 0, so nothing is
					// added.
					float result = Mathf.Min(damageRate * anotherCount, maxDamageRate);
					if (result > 0) {
						LogInfo("{0}, 연쇄 스킬 발사체 비율 피해량: {1} * {2} = {3}",
							LogString.ToNameLogString(HitmarkName),
							damageRate,
							anotherCount,
							LogString.ToStatString(result));

						m_additionalDamageRate += result;
					}
				}
				break;
			}
		}

		// 스킬 '연속' 추가 피해 계산
		private void CalculateSkillContinuousDamageValue() {
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			// DamageIndex is the count here, so the first linked hit (index 0) and chain
			// projectiles get no continuous bonus.
			if (DamageIndex <= 0) {
				return;
			}

			if (attackProjectile == null) {
				return;
			}

			// '연쇄' 발사체 제외
			if (attackProjectile.ProjectileType == ProjectileTypes.Another) {
				return;
			}

			switch (DataHitmark.AttackMethod) {
				case AttackMethods.SkillAttack: // 근접 타격
				case AttackMethods.ProjectileSkill: { // 발사체 타격
					float fixedDamage = attacker.statSystem.FindValueToInt(StatNames.FixedSkillContinuousDamage);
					m_additionalFixedDamage += fixedDamage;
					if (fixedDamage > 0) {
						LogInfo("{0}, 연속 스킬 고정 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							fixedDamage);
					}

					float damageRate = attacker.statSystem.FindValue(StatNames.SkillContinuousDamage);
					float maxDamageRate = attacker.statSystem.FindValue(StatNames.MaxSkillContinuousDamage);
					// Capped the same way as the chain bonus: 0.05 per index at index 4 is 0.2
					// unless the max stat is lower.
					float result = Mathf.Min(damageRate * DamageIndex, maxDamageRate);
					if (result > 0) {
						LogInfo("{0}, 연속 스킬 발사체 비율 피해량: {1} * {2} = {3}",
							LogString.ToNameLogString(HitmarkName),
							damageRate,
							DamageIndex,
							LogString.ToStatString(result));

						m_additionalDamageRate += result;
					}
				}
				break;
			}
		}

		// 적(피격자)이 비행 상태
		private void CalculateSkillDamageToAirValue() {
			if (DataHitmark == null) {
				return;
			}

			// Player skill hits on a target that is not grounded gain SkillDamageToAir.
			if (!(attacker is PlayerCharacter)) {
				return;
			}

			switch (DataHitmark.AttackMethod) {
				case AttackMethods.SkillAttack: // 근접 타격
				case AttackMethods.ProjectileSkill: { // 발사체 타격
					if (targetCharacter != null) {
						if (targetCharacter.collisionController.IsGrounded == false) {
							float rateValue = FindAttackerStatValue(StatNames.SkillDamageToAir);
							if (rateValue > 0) {
								m_additionalDamageRate += rateValue;
								LogInfo("{0}, 공중 적에게 가하는 스킬 추가 비율 피해량: {1}",
									LogString.ToNameLogString(HitmarkName),
									LogString.ToStatString(rateValue));
							}
						}
					}
				}
				break;
			}
		}

		// 스킬 강화 버프에 따른 추가 피해
		private void CalculateEnhanceBuffDamageValue() {
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			// The buff is looked up on the attacker by the hitmark's EnhanceBuff name; only
			// positive rate and flat values from the buff entity are added.
			if (attacker.buffSystem.ContainsKey(DataHitmark.EnhanceBuff)) {
				BuffEntity entity = attacker.buffSystem.Find(DataHitmark.EnhanceBuff);
				if (entity != null) {
					float rateValue = entity.GetEnhanceDamageRate();
					float fixedValue = entity.GetEnhanceFixedDamage();
					if (rateValue > 0) {
						LogInfo("{0}, 연속 스킬 추가 비율 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(rateValue));

						m_additionalDamageRate += rateValue;
					}

					if (fixedValue > 0) {
						LogInfo("{0}, 연속 스킬 추가 비율 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(fixedValue));

						m_additionalFixedDamage += fixedValue;
					}
				}
			}
		}

		// 코어 추가 피해 계산
		private void CalculateCoreDamageValue() {
			// The hitmark's own DamageCore wins, otherwise the linked core's table type is used.
			// The attacker's stat system is read without a check, relying on CalculateResultDamage
			// having rejected a null attacker.
			CoreTypes damageCore = CoreTypes.None;
			if (DataHitmark.DamageCore != CoreTypes.None) {
				damageCore = DataHitmark.DamageCore;
			} else if (DataHitmark.LinkedCore != CoreNames.None) {
				CoreData linkedCore = JsonDataManager.FindCoreDataClone(DataHitmark.LinkedCore);
				if (linkedCore != null) {
					damageCore = linkedCore.Type;
				}
			}

			switch (damageCore) {
				case CoreTypes.Electric: {
					float rateValue = attacker.statSystem.FindValue(StatNames.ElectricDamage);
					if (rateValue > 0) {
						m_additionalDamageRate += rateValue;
						LogInfo("{0}, 전류 코어 추가 비율 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(rateValue));
					}
				}
				break;

				case CoreTypes.Ignition: {
					float rateValue = attacker.statSystem.FindValue(StatNames.IgnitionDamage);
					if (rateValue > 0) {
						m_additionalDamageRate += rateValue;
						LogInfo("{0}, 점화 코어 추가 비율 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(rateValue));
					}
				}
				break;

				case CoreTypes.Frozen: {
					float rateValue = attacker.statSystem.FindValue(StatNames.FrozenDamage);
					if (rateValue > 0) {
						m_additionalDamageRate += rateValue;
						LogInfo("{0}, 빙결 코어 추가 비율 피해량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(rateValue));
					}
				}
				break;
			}
		}

		// 점화 코어의 '화상' 버프의 피해량과 추가 피해 계산
		private void CalculateBurnDamageValue() {
			if (HitmarkName == HitmarkNames.IgnitionBurn) {
				// The gradual burn hitmark gains BurnGradualFixedDamage once per DamageIndex, read
				// from the player whoever attacked: index 3 with 4 per step adds 12.
				m_additionalFixedDamage += DamageIndex * CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.BurnGradualFixedDamage);
			}

			if (targetCharacter != null) {
				// Any hit on a target with ignition stacks gains stacks × the target's
				// BurnWeakness; 5 stacks at 0.02 add 0.1. The product is added even when it is 0.
				int igintion = targetCharacter.stackSystem.GetStackCount(StackNames.Ignition);
				float additionalDamage = FindTargetCharacterStatValue(StatNames.BurnWeakness);
				m_additionalDamageRate += igintion * additionalDamage;
			}
		}

		// 저항 (피해 감소) 추가 피해 계산
		private void CalculateResistanceDamageValue() {
			// Resistance subtracts from the shared rate and can push the total below zero: a rate
			// of 0.2 with resistance 0.5 leaves a factor of 0.7.
			CoreTypes damageCore = GetCoreTypeAttackHitmark();
			float damage = 0.0f;

			switch (damageCore) {
				case CoreTypes.Electric: {
					damage = FindTargetCharacterStatValue(StatNames.ResistanceElectric);
				}
				break;

				case CoreTypes.Ignition: {
					damage = FindTargetCharacterStatValue(StatNames.ResistanceIgnition);
				}
				break;

				case CoreTypes.Frozen: {
					damage = FindTargetCharacterStatValue(StatNames.ResistanceFrozen);
				}
				break;
			}

			if (damage > 0.0f) {
				m_additionalDamageRate -= damage;

				LogInfo("{0}, 코어 피해 감소 추가 비율 피해량: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
			}
		}

		// 방어막 관통 피해 계산
		private void CalculatePenetrationDamageValue() {
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			if (targetVital == null) {
				return;
			}

			// Only player hits on a target that currently holds barrier get the penetration bonus.
			if (targetVital.CurrentBarrier <= 0) {
				return;
			}

			if (!attacker.statSystem.ContainsKey(StatNames.BarrierPenetration)) {
				return;
			}

			float damage = attacker.statSystem.FindValue(StatNames.BarrierPenetration);
			if (damage > 0.0f) {
				m_additionalDamageRate += damage;

				LogInfo("{0}, 엘리트 방어막 추가 비율 피해: {1}", LogString.ToNameLogString(HitmarkName), LogString.ToStatString(damage));
			}
		}

		// 치명타 판별
		private bool TryCritical() {
			// 보조무기 히트는 치명타 계산 없이 히트
			if (DataHitmark.LinkedGear != GearNames.None) {
				// Gear-linked hitmarks never crit, and neither do hits without an attacker.
				return false;
			}

			// 공격 방식에 따른 치명타 판별
			if (attacker != null) {
				// The base chance depends on the attack method and on whether this is a power
				// attack; mana, frozen-target, state-effect and pierce bonuses are added on top.
				float criticalChance = attacker.statSystem.GetCriticalChance(AttackMethod, IsPowerAttack);

				float additionalCriticalChance = 0;
				// 마나 비례 치명타 확률
				float manaCriticalChance = attacker.statSystem.GetCriticalChanceByMana();
				if (manaCriticalChance > 0) {
					LogInfo("{0}, 마나 비례 치명타 확률: {1}",
						LogString.ToNameLogString(HitmarkName),
						LogString.ToStatString(manaCriticalChance));
					additionalCriticalChance += manaCriticalChance;
				}

				if (targetCharacter != null) {
					float characterAdditionalCriticalChanceByFrozen =
						targetCharacter.statSystem.GetCriticalChanceFrozen(attacker);
					if (characterAdditionalCriticalChanceByFrozen > 0) {
						LogInfo("{0}, 빙결시 치명타 확률: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(characterAdditionalCriticalChanceByFrozen));
						additionalCriticalChance += characterAdditionalCriticalChanceByFrozen;
					}

					// 상태이상 버프/디버프가 적용된 적 대상에게 추가로 적용되는 치명타 확률
					int stateEffect = targetCharacter.buffSystem.GetStateEffectBuffCount();
					if (stateEffect > 0) {
						float additionalCriticalChanceByStateEffect =
							attacker.statSystem.FindValue(StatNames.CriticalChanceAtStateEffect);
						if (additionalCriticalChanceByStateEffect > 0) {
							LogInfo("{0}, 상태이상 치명타 확률: {1}",
								LogString.ToNameLogString(HitmarkName),
								LogString.ToStatString(additionalCriticalChanceByStateEffect));
							additionalCriticalChance += additionalCriticalChanceByStateEffect;
						}
					}
				}

				// 발사체 관통에 의한 추가 치명타 확률
				if (attackProjectile != null) {
					float stat = FindAttackerStatValue(StatNames.CriticalAttackThroughChance);
					if (attackProjectile.ThroughCount > 0 && stat > 0) {
						// Pierce adds chance per target passed: 0.03 per pierce at 2 pierces adds
						// 0.06.
						additionalCriticalChance += (stat * attackProjectile.ThroughCount);
						LogInfo("{0}, 관통당 치명타 확률: {1}, {2}",
							LogString.ToNameLogString(HitmarkName),
							StringGetter.ToSelectString(attackProjectile.ThroughCount),
							LogString.ToStatString(stat));
					}
				}

				// Random.value lies in [0, 1], so a total chance above 1 always crits and a total
				// of 0 or below never does.
				float result = UnityEngine.Random.value;
				return result < (criticalChance + additionalCriticalChance);
			}

			return false;
		}

		// 치명타 추가 피해
		private void CalculateCriticalDamageValue() {
			if (attacker != null) {
				// Sums the method's critical damage, the target's extra critical damage against
				// this attacker, and a bonus against targets below 30% health.
				float critialDamage = attacker.statSystem.CalculateCritialDamage(DataHitmark.AttackMethod);
				m_criticalDamageRate += critialDamage;

				// 치명타가 곧 발동될 때, 적 캐릭터의 치명타 추가 피해량을 가져온다.
				if (targetCharacter != null) {
					float characterCriticalAdditionalDamage = targetCharacter.statSystem.GetCriticalAdditionalDamage(attacker);
					m_criticalDamageRate += characterCriticalAdditionalDamage;
				}

				// 공격이 적 체력의 30% 이하의 타겟에게 적중할 경우 치명타 피해량이 증가
				if (targetVital != null) {
					if (targetVital.HealthRate < 0.3f) {
						m_criticalDamageRate += FindAttackerStatValue(StatNames.CriticalTotalDamageBelowThirdHealth);
					}
				}
			}
		}

		// 바이탈의 경감 계산
		public void CalculateReductionDamageValue(int changedDamage) {
			// Both reduction values are rebuilt from zero on each call; the rate parts add up
			// across general, damage-type and frozen-core stats.
			m_reductionDamageRate = 0.0f;
			m_reductionFixedDamage = 0.0f;
			if (targetVital != null) {
				CalculateReductionDamageValueByHealth(targetVital.MaxHealth, changedDamage);
			}
			CalculateReductionDamageValue(StatNames.DamageReduction);

			switch (DataHitmark.DamageType) {
				case DamageTypes.Melee: {
					// Melee and projectile hits add their matching reduction stat; other damage
					// types get only the general one.
					CalculateReductionDamageValue(StatNames.MeleeDamageReduction, 1);
				}
				break;

				case DamageTypes.Projectile: {
					CalculateReductionDamageValue(StatNames.ProjectileDamageReduction, 1);
				}
				break;
			}

			// Frozen-core reduction scales with the number of frozen cores in GameApp.data: 2
			// cores at 0.05 give 0.1.
			CalculateReductionDamageValueWithCoreCount(CoreTypes.Frozen, StatNames.DamageReductionByFrozenCore);
		}

		// 피해 감소 계산
		private void CalculateReductionDamageValue(StatNames statName, int multiplier = 1) {
			// Only positive target stats count; the multiplier scales them, so a multiplier of 0
			// makes the stat contribute nothing.
			float value = FindTargetCharacterStatValue(statName);
			if (value > 0) {
				value *= multiplier;
				m_reductionDamageRate += value;
				LogInfo("{0}, 피해 감소량: {1}, {2}",
					LogString.ToNameLogString(HitmarkName),
					LogString.ToNameLogString(statName),
					LogString.ToStatString(value));
			}
		}

		// 피해 감소 체력 비례 계산
		private void CalculateReductionDamageValueByHealth(int maxHelath, int changedDamage) {
			float decreaseValue = FindTargetCharacterStatValue(StatNames.DamageReductionByHealth);
			float maxDecreaseValue = FindTargetCharacterStatValue(StatNames.DamageMaxReductionByHealth);
			if (decreaseValue > 0.0f) {
				// The flat reduction is max health × DamageReductionByHealth, capped at a share of
				// the incoming damage: 1000 × 0.01 = 10, but 200 damage with a 0.03 cap limits it
				// to 6. With a cap stat of 0 the clamp gives 0.
				var damageReduction = Mathf.Clamp(maxHelath * decreaseValue, 0.0f, changedDamage * maxDecreaseValue);
				m_reductionFixedDamage += damageReduction;
				LogInfo("{0}, 체력 비례 고정 피해 감소량: {1}, {2} * {3} = {4}",
					LogString.ToNameLogString(HitmarkName),
					LogString.ToNameLogString(StatNames.DamageReductionByHealth),
					maxHelath,
					LogString.ToStatString(decreaseValue),
					StringGetter.ToSelectString(damageReduction));
			}
		}

		private void CalculateReductionDamageValueWithCoreCount(CoreTypes coreType, StatNames statName) {
			XCore[] cores = GameApp.data.core.FindCoresByType(coreType);
			// With no cores of the type found, nothing is added.
			if (cores != null) {
				CalculateReductionDamageValue(statName, cores.Length);
			}
		}

		// 차지에 따른 피해 계산
		private void CalculateChargeDamageValue() {
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			// 차지율이 0 이상이라면
			if (!Mathf.Approximately(0.0f, chargeValue)) {
				switch (DataHitmark.AttackMethod) {
					// 차지 근접 타격
					case AttackMethods.ChargeAttack: {
						// Marks the hit so CalculateResultDamage multiplies by chargeValue; a
						// melee charge hit also gains the charge attack rate and flat bonus.
						isChargeAttack = true;
						LogInfo("{0}, 충전공격 충전량: {1}",
							LogString.ToNameLogString(HitmarkName),
							LogString.ToStatString(chargeValue));

						float additionalDamageRate = FindAttackerStatValue(StatNames.ChargeAttackDamage);
						if (additionalDamageRate > 0.0f) {
							m_additionalDamageRate += additionalDamageRate;
							LogInfo("{0}, 충전공격 비율 피해량: {1}",
								LogString.ToNameLogString(HitmarkName),
								LogString.ToStatString(additionalDamageRate));
						}

						float additionalFixedDamage = FindAttackerStatValue(StatNames.FixedChargeAttackDamage);
						if (additionalFixedDamage > 0.0f) {
							m_additionalFixedDamage += additionalFixedDamage;
							LogInfo("{0}, 충전공격 고정 피해량: {1}",
								LogString.ToNameLogString(HitmarkName),
								StringGetter.ToSelectString(m_additionalFixedDamage));
						}
					}
					break;
					// 차지 발사체
					case AttackMethods.ProjectileCharge: {
						isChargeAttack = true;
						// Of the projectile charge hits, only the max-charge axe projectile adds
						// the charge fire rate.
						if (HitmarkName == HitmarkNames.AxeChargeMaxProjectile) {
							float additionalDamageRate = FindAttackerStatValue(StatNames.ChargeFireDamage);
							if (additionalDamageRate > 0.0f) {
								m_additionalDamageRate += additionalDamageRate;
								LogInfo("{0}, 충전 발사체 비율 피해량: {1}",
									LogString.ToNameLogString(HitmarkName),
									LogString.ToStatString(additionalDamageRate));
							}
						}
					}
					break;

					default:
						// Any other method with a non-zero charge has chargeValue forced to 1, so
						// the logged charge is neutral; isChargeAttack is not set for these
						// methods.
						chargeValue = 1.0f;
						break;
				}
			}
		}

		// 최종 계산 무시 강제 대미지 지정
		public void ForceSetResultDamageValue(int value) {
			// Overwrites the result directly; a later CalculateResultDamage or
			// CalculateResultDamageToText overwrites it again.
			resultDamageValue = value;
		}

		// 무기 공격 타입 확인
		private bool CheckStatContainsAttackMethod(StatNames statName) {
			// AttackMethods.All matches every stat; otherwise the stat's ApplyAttackMethods list
			// must contain this hit's method.
			if (AttackMethod != AttackMethods.All) {
				StatData statData = JsonDataManager.FindStatDataClone(statName);
				for (int i = 0; i < statData.ApplyAttackMethods.Length; ++i) {
					if (statData.ApplyAttackMethods[i] == AttackMethod) {
						return true;
					}
				}
				return false;
			}
			return true;
		}

		public void RecoveryPlayerMana() {
			// Restores attacker mana only for player attack hits not linked to a core, gear, stack
			// or trait, with a positive table mana value and no active limitation stat.
			if (attacker == null) {
				return;
			}

			if (!(attacker is PlayerCharacter)) {
				return;
			}

			if (CheckPlayerAttackHitmark() == false) {
				return;
			}

			if (!XAttackComparer.IsAttack(AttackMethod)) {
				return;
			}

			if (DataHitmark.ManaRecovery <= 0) {
				return;
			}

			if (attacker.statSystem.ContainsKey(StatNames.AttackManaRecoveryLimitation) &&
				!attacker.statSystem.Find(StatNames.AttackManaRecoveryLimitation).IsDefaultValue) {
				// '공격 마나 회복' 제한
				return;
			}

			float statValue = attacker.statSystem.FindValue(StatNames.ManaRecovery);
			float damageStatValue = attacker.statSystem.FindValueToInt(StatNames.FixedManaRecovery);
			// Table mana plus the flat stat, scaled by the multiplier stat: (5 + 2) × 1.2 = 8.4,
			// rounded to 8. A multiplier of 0 yields a recovery of 0.
			int value = Mathf.RoundToInt((DataHitmark.ManaRecovery + damageStatValue) * statValue);
			attacker.MyVital.mana.Recovery(value);
		}

		// 전역 공격 이벤트
		public void SendAttackGlobalEvent() {
			// Player hits send the player event between the power-attack and regular vibrations;
			// any other attacker sends the monster event. Listeners receive this instance, so they
			// see its state at the moment of the call.
			if (attacker == null) {
				return;
			}

			// 플레이어라면
			if (attacker is PlayerCharacter) {
				if (IsPowerAttack) {
					JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerPowerAttack);
				}

				GlobalEvent<DamageInfo>.Send(GlobalEventType.PLAYER_CHARACTER_ATTACK_ENEMY, this);

				JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerAttack);
			} else {
				GlobalEvent<DamageInfo>.Send(GlobalEventType.MONSTER_CHARACTER_ATTACK_ENEMY, this);
			}
		}

		public bool CheckPlayerAttackHitmark() {
			// True only for hitmarks with no linked core, gear, stack or trait; the method-based
			// bonuses and mana recovery depend on it.
			if (DataHitmark.LinkedCore != CoreNames.None) {
				return false;
			}

			if (DataHitmark.LinkedGear != GearNames.None) {
				return false;
			}

			if (DataHitmark.LinkedStack != StackNames.None) {
				return false;
			}

			if (DataHitmark.LinkedTrait != TraitNames.None) {
				return false;
			}

			return true;
		}

		public bool CheckCoreAttackHitmark() {
			// True when the hitmark carries a core type directly or through a linked core.
			if (DataHitmark.DamageCore != CoreTypes.None) {
				return true;
			}

			if (DataHitmark.LinkedCore != CoreNames.None) {
				return true;
			}

			return false;
		}

		public CoreTypes GetCoreTypeAttackHitmark() {
			// Resolves the core type the same way CalculateCoreDamageValue does: DamageCore first,
			// then the linked core's table type.
			if (DataHitmark.DamageCore != CoreTypes.None) {
				return DataHitmark.DamageCore;
			}

			if (DataHitmark.LinkedCore != CoreNames.None) {
				return JsonDataManager.FindCoreDataClone(DataHitmark.LinkedCore).Type;
			}

			return CoreTypes.None;
		}

		private void LogInfo(string format, params object[] args) {
			// All damage logging goes to the Damage log category through AssetManager.
			AssetManager.LogInfo(LogInfoTypes.Damage, format, args);
		}

		private void LogWarning(string format, params object[] args) {
			AssetManager.LogWarning(LogInfoTypes.Damage, format, args);
		}
	}
}
