/*
 * Defines one hitmark, the full description of an attack: its weapon, attack method and order, and
 * its links to cores, gear, stacks, traits and enhancements. It also covers damage and its
 * scaling, charging, mana and cooldown, the attack entity and projectile ammo, hit timing and
 * counts, area shape, the buffs and push effects of each stage, and sound and VFX. ParseData turns
 * the raw columns into TID, ProjectileTID, GradeAddDamages, CharacterName and DamageLayer, and
 * GetKey returns TID.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 공격 판정 데이터
	/// </summary>
	[Serializable]
	public class HitmarkData : IData<int> {

		/// <summary>
		/// The Title attributes here and below only add headings in the inspector.
		/// </summary>
		[Title("기본 정보")]
		public int TID;
		public HitmarkNames Name;
		public WeaponNames Weapon;
		public AttackMethods AttackMethod;
		public int AttackOrder;
		public int Priority;
		public bool BlockEnchantCore;
		public CoreTypes DamageCore;
		public CoreNames LinkedCore;
		public GearNames LinkedGear;
		public StackNames LinkedStack;
		public TraitNames LinkedTrait;
		public EnhanceNames LinkedEnhance;

		[Title("데미지")]
		public LayerMask DamageLayer;
		public string DamageMask;
		public int Damage;
		/// <summary>
		/// This is filled from GradeAddDamage_, and the constructor starts it with a single zero
		/// entry.
		/// </summary>
		public int[] GradeAddDamages;
		public int LevelAddDamage;
		public ProportionalTypes ProportionalType;
		public HitmarkNames ProportionalHitmark;
		public float ProportionalValue;
		public float ProportionalAddValue;

		[Title("차징")]
		public float StartCharge;
		public float MinCharge;
		public float MaxCharge;
		public bool AutoCharged;
		public bool IgnoreFloatyText;
		public bool ChargeMaxFloatyText;
		public bool UseCancel;
		public float CancelDelayTime;

		[Title("비용/쿨다운")]
		public int CommandManaCost;
		public int ManaCost;
		public int ManaRecovery;
		public CooldownTypes CooldownType;
		public float CooldownTime;

		[Title("공격체")]
		public AttackEntityTypes AttackEntityType;
		[HorizontalGroup("CharacterName"), LabelText("대상 캐릭터 TID")]
		public CharacterNames[] CharacterName;

		[Space(8f)]
		public ProjectileNames ProjectileName;
		/// <summary>
		/// ParseData derives this from ProjectileName the same way it derives TID from Name.
		/// </summary>
		public int ProjectileTID;
		public bool UseAmmo;
		public int LoadedAmmos;
		public int ReloadAmmoCount;
		public ProjectileReloadTypes ReloadType;
		public float ReloadDuration;
		public bool UseReloadAnimation;
		public bool RegisterTargets;

		[Title("공격 판정")]
		public float Angle;
		public bool IsDamageSelf;
		public DamageTypes DamageType;
		public AttackHitTypes HitType;
		public float DelayTime;
		public float Duration;
		public int HitCount;
		public int AddHitCount;
		public int MaxHitCount;
		public float Interval;

		[Title("공격 범위")]
		public HitmarkAreaTypes AreaType;
		public float BoxWidth;
		public float BoxHeight;
		public float CircleRadius;

		[Title("버프")]
		public BuffNames CommandBuff;
		public BuffNames ActivateBuff;
		public BuffNames AttackBuff;
		public BuffNames ReleaseBuff;
		public BuffNames DamageBuff;
		public BuffNames EnhanceBuff;
		public StackNames TargetStack;

		[Title("공격 효과")]
		public FVNames CommandFV;
		public FVNames AnimationStartFV;
		public FVNames ActivateFV;
		public FVNames AttackEventFV;
		public FVNames DamageFV;
		public FVNames StopFVOnAttack;
		public bool UseCustomPos;

		[Title("효과")]
		public string ActivateSFX;
		public string AttackSFX;
		public string FirstDamageSFX;
		public string IntervalDamageSFX;
		public float DamageSFXWaitTime;
		public string DamageSFX;

		[Space(10f), Title("시전자 캐릭터 VFX")]
		public string ActivateVFX;
		public string AttackVFX;

		[Title("피격자 캐릭터 VFX")]
		public string DamageVFX;

		/// <summary>
		/// These are the spawn points for the activate, attack and damage VFX strings above.
		/// </summary>
		public VFXSpawnPoints ActivateVFXSpawnPoint;
		public VFXSpawnPoints AttackVFXSpawnPoint;
		public VFXSpawnPoints DamageVFXSpawnPoint;

		public bool IgnoreDamageCharacterVFX;

		/// <summary>
		/// CharacterName_ and GradeAddDamage_ are the raw columns that ParseData parses; Clone
		/// copies none of these three strings.
		/// </summary>
		public string CharacterName_;
		public string GradeAddDamage_;
		public string AddInterval_;

		/// <summary>
		/// The two parsed arrays get a one-element value here so they are non-null before ParseData
		/// runs.
		/// </summary>
		public HitmarkData() {
			GradeAddDamages = new int[1];
			CharacterName = new CharacterNames[1];
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			// Each parse passes a one-element array as the second argument, which matches the
			// constructor's starting shape.
			GradeAddDamages = DataConverter.ToIntArray(GradeAddDamage_, new int[1]);
			CharacterName = DataConverter.ToEnumArray(CharacterName_, new CharacterNames[1]);
			ProjectileTID = BitConvert.Enum32ToInt(ProjectileName);

			// DamageMask is split into GameMasks values with GameMasks.None as the second
			// argument, and ConcatMask combines them into the single DamageLayer.
			GameMasks[] enemyMasks = DataConverter.ToEnumArray(DamageMask, new GameMasks[] { GameMasks.None });
			DamageLayer = GameLayer.Mask.ConcatMask(enemyMasks);

			return;
		}

		/// <summary>
		/// The clone shares GradeAddDamages and CharacterName by reference and keeps both
		/// DamageMask and the derived DamageLayer, but not the three raw strings.
		/// </summary>
		public HitmarkData Clone() {
			HitmarkData clone = new HitmarkData() {
				TID = TID,
				Name = Name,
				Weapon = Weapon,
				AttackMethod = AttackMethod,
				AttackOrder = AttackOrder,
				Priority = Priority,
				BlockEnchantCore = BlockEnchantCore,
				DamageCore = DamageCore,
				LinkedCore = LinkedCore,
				LinkedGear = LinkedGear,
				LinkedStack = LinkedStack,
				LinkedTrait = LinkedTrait,
				LinkedEnhance = LinkedEnhance,
				DamageMask = DamageMask,
				DamageLayer = DamageLayer,
				Damage = Damage,
				GradeAddDamages = GradeAddDamages,
				LevelAddDamage = LevelAddDamage,
				ProportionalType = ProportionalType,
				ProportionalHitmark = ProportionalHitmark,
				ProportionalValue = ProportionalValue,
				ProportionalAddValue = ProportionalAddValue,
				StartCharge = StartCharge,
				MinCharge = MinCharge,
				MaxCharge = MaxCharge,
				AutoCharged = AutoCharged,
				IgnoreFloatyText = IgnoreFloatyText,
				ChargeMaxFloatyText = ChargeMaxFloatyText,
				UseCancel = UseCancel,
				CancelDelayTime = CancelDelayTime,
				CommandManaCost = CommandManaCost,
				ManaCost = ManaCost,
				ManaRecovery = ManaRecovery,
				CooldownType = CooldownType,
				CooldownTime = CooldownTime,
				AttackEntityType = AttackEntityType,
				CharacterName = CharacterName,
				ProjectileName = ProjectileName,
				ProjectileTID = ProjectileTID,
				UseAmmo = UseAmmo,
				UseReloadAnimation = UseReloadAnimation,
				LoadedAmmos = LoadedAmmos,
				ReloadAmmoCount = ReloadAmmoCount,
				ReloadType = ReloadType,
				ReloadDuration = ReloadDuration,
				RegisterTargets = RegisterTargets,
				Angle = Angle,
				IsDamageSelf = IsDamageSelf,
				DamageType = DamageType,
				HitType = HitType,
				DelayTime = DelayTime,
				Duration = Duration,
				HitCount = HitCount,
				AddHitCount = AddHitCount,
				MaxHitCount = MaxHitCount,
				Interval = Interval,
				AreaType = AreaType,
				BoxWidth = BoxWidth,
				BoxHeight = BoxHeight,
				CircleRadius = CircleRadius,
				CommandBuff = CommandBuff,
				ActivateBuff = ActivateBuff,
				AttackBuff = AttackBuff,
				ReleaseBuff = ReleaseBuff,
				DamageBuff = DamageBuff,
				EnhanceBuff = EnhanceBuff,
				TargetStack = TargetStack,
				CommandFV = CommandFV,
				AnimationStartFV = AnimationStartFV,
				AttackEventFV = AttackEventFV,
				ActivateFV = ActivateFV,
				DamageFV = DamageFV,
				StopFVOnAttack = StopFVOnAttack,
				UseCustomPos = UseCustomPos,
				ActivateSFX = ActivateSFX,
				AttackSFX = AttackSFX,
				FirstDamageSFX = FirstDamageSFX,
				IntervalDamageSFX = IntervalDamageSFX,
				DamageSFXWaitTime = DamageSFXWaitTime,
				DamageSFX = DamageSFX,
				ActivateVFX = ActivateVFX,
				AttackVFX = AttackVFX,
				DamageVFX = DamageVFX,
				ActivateVFXSpawnPoint = ActivateVFXSpawnPoint,
				AttackVFXSpawnPoint = AttackVFXSpawnPoint,
				DamageVFXSpawnPoint = DamageVFXSpawnPoint,
				IgnoreDamageCharacterVFX = IgnoreDamageCharacterVFX
			};

			return clone;
		}
	}
}
