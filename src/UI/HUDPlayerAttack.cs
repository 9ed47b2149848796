/*
 * Drives one HUD attack slot whose kind is chosen by the serialized Type field: weapon, skill,
 * dash, sub-weapon or core. Type is mapped two ways, to a CharacterAttackTypes value for the
 * attack and ammo systems and to a CoreAttackMethods value for core data, and every refresh goes
 * through those mappings. Global events for spawn, weapon changes, weapon enhances, core changes
 * and mana-related stats call subsets of the refresh methods. The mana-value event is registered
 * only for Skill and SubWeapon slots. m_grade, m_level and m_manaCost cache the shown values, so
 * frames and labels are rewritten only when a value changes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {
	public class HUDPlayerAttack : XBehaviour {
		/// <summary>
		/// Set on each slot instance; every Convert method and the event filtering below read it.
		/// </summary>
		public Types Type = Types.Weapon;
		public UCBaseImage IconImage;
		public UCBaseImage IconEffectImage;
		public UCBaseImage CoverImage;
		public UCBaseImage FrameImage;
		public UCBaseImage LevelFrameImage;
		public UCBaseText LevelText;
		public UCBaseText ManaCostText;
		public GameObject LevelGroup;
		public UICooldownProgressBar CooldownProgressbar;

		private Grades m_grade;
		private int m_level = 0;
		private int m_manaCost = 0;

		protected override void OnInit() {
			base.OnInit();
			ResetText();
		}

		protected override void OnStart() {
			base.OnStart();
			SetProgressBarCompletedEvent();
		}

		protected override void RegisterGlobalEvent() {
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_CHANGED, OnPlayerWeaponChanged);
			GlobalEvent<int>.Register(GlobalEventType.PLAYER_WEAPON_ENHANCE_ADDED, OnPlayerWeaponEnhanceAdded);
			GlobalEvent<int>.Register(GlobalEventType.PLAYER_WEAPON_ENHANCE_REMOVED, OnPlayerWeaponEnhanceRemoved);
			GlobalEvent<int, int, int>.Register(GlobalEventType.PLAYER_CORE_ADDED, OnPlayerCoreAdded);
			GlobalEvent<int>.Register(GlobalEventType.PLAYER_CORE_REMOVED, OnPlayerCoreRemoved);
			GlobalEvent<int, int, int>.Register(GlobalEventType.PLAYER_CORE_INFO_CHANGED, OnPlayerCoreLevelChanged);
			GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnCharacterStatChanged);
			GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnCharacterStatChanged);

			// Must match the switch in UnregisterGlobalEvent, or a Skill or SubWeapon slot would
			// keep its mana handler after unregistering.
			switch (Type) {
				case Types.Skill:
				case Types.SubWeapon: {
						GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaValueChanged);
						break;
					}
			}
		}

		protected override void UnregisterGlobalEvent() {
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_CHANGED, OnPlayerWeaponChanged);
			GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_WEAPON_ENHANCE_ADDED, OnPlayerWeaponEnhanceAdded);
			GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_WEAPON_ENHANCE_REMOVED, OnPlayerWeaponEnhanceRemoved);
			GlobalEvent<int, int, int>.Unregister(GlobalEventType.PLAYER_CORE_ADDED, OnPlayerCoreAdded);
			GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CORE_REMOVED, OnPlayerCoreRemoved);
			GlobalEvent<int, int, int>.Unregister(GlobalEventType.PLAYER_CORE_INFO_CHANGED, OnPlayerCoreLevelChanged);
			GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnCharacterStatChanged);
			GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnCharacterStatChanged);

			switch (Type) {
				case Types.Skill:
				case Types.SubWeapon: {
						GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaValueChanged);
						break;
					}
			}
		}

		private void OnPlayerCharacterSpawned() {
			RefreshManaCost();
			RefreshManaCostText();
			RefreshGrade();
			RefreshCoreLevel();
			LoadIconSprite();
			SetCooldownProgressBar();
		}

		private void OnPlayerCharacterManaValueChanged() {
			RefreshManaCost();
			RefreshManaCostText();
		}

		private void OnPlayerWeaponChanged(int prevweapon, int currentweapon) {
			// Weapon changes only touch Weapon and Skill slots; Dash, SubWeapon and Core slots
			// ignore them.
			switch (Type) {
				case Types.Weapon:
				case Types.Skill: {
						RefreshManaCost();
						RefreshManaCostText();
						RefreshCore();
						StartRefreshEffect();
						break;
					}
			}
		}

		private void OnPlayerWeaponEnhanceAdded(int enhanceTID) {
			// The cost and the text are queued through CoroutineNextFrame in that order, while the
			// icon reloads at once.
			CoroutineNextFrame(RefreshManaCost);
			CoroutineNextFrame(RefreshManaCostText);
			LoadIconSprite();
		}

		private void OnPlayerWeaponEnhanceRemoved(int enhanceTID) {
			CoroutineNextFrame(RefreshManaCost);
			CoroutineNextFrame(RefreshManaCostText);
			LoadIconSprite();
		}

		private void OnPlayerCoreAdded(int coreTID, int coreGrade, int coreLevel) {
			// CheckRefresh filters out cores that belong to another slot, so only the matching
			// slot refreshes and flashes.
			if (CheckRefresh(coreTID)) {
				RefreshCore();
				RefreshManaCost();
				RefreshManaCostText();
				StartRefreshEffect();
			}
		}

		private void OnPlayerCoreRemoved(int coreTID) {
			if (CheckRefresh(coreTID)) {
				RefreshCore();
				RefreshManaCost();
				RefreshManaCostText();
				StartRefreshEffect();
			}
		}

		/// <summary>
		/// Unlike add and remove, this runs for every slot regardless of which core changed, and it
		/// plays no effect.
		/// </summary>
		private void OnPlayerCoreLevelChanged(int coreTID, int coreGrade, int coreLevel) {
			RefreshGrade();
			RefreshCoreLevel();
			RefreshManaCost();
			RefreshManaCostText();
		}

		/// <summary>
		/// Only the mana consumption stats listed here trigger a mana cost refresh; any other stat is ignored.
		/// </summary>
		private void OnCharacterStatChanged(StatNames statName) {
			switch (statName) {
				case StatNames.ManaConsumption:
				case StatNames.ManaFixedConsumption:
				case StatNames.ChargeManaConsumption:
				case StatNames.SkillManaConsumption:
				case StatNames.SubWeaponManaConsumption: {
						RefreshManaCost();
						RefreshManaCostText();
						break;
					}
			}
		}

		private void RefreshCore() {
			RefreshGrade();
			RefreshCoreLevel();
			LoadIconSprite();
			SetCooldownProgressBar();
		}

		private void LoadIconSprite() {
			// The sprite depends only on Type, so the same call serves the spawn, enhance and core
			// events.
			Sprite iconSprite = HUDPlayerSpriteLoader.Load(Type);
			CooldownProgressbar.SetSprite(iconSprite);
			IconImage.SetSprite(iconSprite);
		}

		private void SetCooldownProgressBar() {
			// Logs an error and leaves the bar unbound when there is no player.
			if (CharacterManager.playerCharacter == null) {
				Log.Error("재사용 대기시간 ProgressBar를 설정할 수 없습니다. 플레이어 캐릭터가 설정되지 않았습니다.");
				return;
			}

			// Attack-type slots bind both the cooldown bar and the ammo text through the attack
			// and ammo systems; the Core slot binds the hyper core bar instead.
			switch (Type) {
				case Types.Weapon:
				case Types.Skill:
				case Types.Dash:
				case Types.SubWeapon: {
						CharacterAttackTypes attackType = ConvertTypeToCharacterAttackType();
						if (CharacterManager.playerCharacter.attackSystem != null) {
							CharacterManager.playerCharacter.attackSystem.SetCooldownProgressBar(attackType, CooldownProgressbar);
						}

						if (CharacterManager.playerCharacter.ammoSystem != null) {
							CharacterManager.playerCharacter.ammoSystem.SetAmmoText(attackType);
						}
						break;
					}
				case Types.Core: {
						if (CharacterManager.playerCharacter.coreSystem != null) {
							CharacterManager.playerCharacter.coreSystem.SetHyperCoreCooldownProgressbar(CooldownProgressbar);
						}
						break;
					}
			}
		}

		private void RefreshCoreLevel() {
			CoreAttackMethods coreAttackMethod = ConvertTypeToCoreAttackMethod();
			int level = GetCoreLevel(coreAttackMethod);

			// Example: a core at level 2 shows the group and writes the level text. When no core
			// is found the level is 0 and the group hides.
			LevelGroup.SetActive(level > 0);

			if (m_level != level) {
				m_level = level;
				LevelText.SetText(StringGetter.GetLevel(level));
			}
		}

		/// <summary>
		/// Maps Type to a core method and accepts a core only if its CoreAttackMethod fits the
		/// slot. Weapon and Skill slots map to Attack and Skill, and both accept only Weapon-method
		/// cores. Dash, SubWeapon and Core slots accept Dash, SubWeapon and Active cores. Example:
		/// a Skill slot receives a core whose method is Weapon, so this returns true.
		/// </summary>
		private bool CheckRefresh(int coreTID) {
			ObmeRix.Data.CoreData coreData = ObmeRix.Data.JsonDataManager.FindCoreDataClone(coreTID);

			switch (ConvertTypeToCoreAttackMethod()) {
				case CoreAttackMethods.Weapon:
				case CoreAttackMethods.Attack:
				case CoreAttackMethods.Skill:
					return coreData.CoreAttackMethod == CoreAttackMethods.Weapon;
				case CoreAttackMethods.Dash:
					return coreData.CoreAttackMethod == CoreAttackMethods.Dash;
				case CoreAttackMethods.SubWeapon:
					return coreData.CoreAttackMethod == CoreAttackMethods.SubWeapon;
				case CoreAttackMethods.Active:
					return coreData.CoreAttackMethod == CoreAttackMethods.Active;

				default:
					return false;
			}
		}

		/// <summary>
		/// Weapon becomes Attack, Dash becomes DashAttack and Core becomes HyperCore; the other
		/// members keep their names.
		/// </summary>
		private CharacterAttackTypes ConvertTypeToCharacterAttackType() {
			switch (Type) {
				case Types.Weapon:
					return CharacterAttackTypes.Attack;
				case Types.Skill:
					return CharacterAttackTypes.Skill;
				case Types.Dash:
					return CharacterAttackTypes.DashAttack;
				case Types.SubWeapon:
					return CharacterAttackTypes.SubWeapon;
				case Types.Core:
					return CharacterAttackTypes.HyperCore;

				default:
					return CharacterAttackTypes.None;
			}
		}

		/// <summary>
		/// Weapon becomes Attack and Core becomes Active. An unknown Type yields None, which
		/// CheckRefresh rejects.
		/// </summary>
		private CoreAttackMethods ConvertTypeToCoreAttackMethod() {
			switch (Type) {
				case Types.Weapon:
					return CoreAttackMethods.Attack;
				case Types.Skill:
					return CoreAttackMethods.Skill;
				case Types.Dash:
					return CoreAttackMethods.Dash;
				case Types.SubWeapon:
					return CoreAttackMethods.SubWeapon;
				case Types.Core:
					return CoreAttackMethods.Active;

				default:
					return CoreAttackMethods.None;
			}
		}

		private int GetCoreLevel(CoreAttackMethods coreAttackMethod) {
			ObmeRix.Data.XCore coreInfo = GameApp.data.core.Find(coreAttackMethod);
			if (coreInfo != null) {
				return coreInfo.Level;
			}

			return 0;
		}

		/// <summary>
		/// Falls back to Grades.Active for an empty Active slot and to grade 1 for any other empty
		/// slot, so RefreshGrade always has a grade to draw.
		/// </summary>
		private int GetCoreGrade(CoreAttackMethods coreAttackMethod) {
			ObmeRix.Data.XCore coreInfo = GameApp.data.core.Find(coreAttackMethod);
			if (coreInfo != null) {
				return coreInfo.Grade;
			} else if (coreAttackMethod == CoreAttackMethods.Active) {
				return Grades.Active.Enum32ToInt();
			}

			return 1;
		}

		private void RefreshGrade() {
			CoreAttackMethods coreAttackMethod = ConvertTypeToCoreAttackMethod();

			int coreGradeNumber = GetCoreGrade(coreAttackMethod);
			Grades coreGrade = coreGradeNumber.IntToEnum32<Grades>();
			// Example: an empty Weapon slot yields 1. If m_grade already equals the Grades value
			// for 1, the frame is left alone.
			if (m_grade != coreGrade) {
				m_grade = coreGrade;
				FrameImage.SetGradeIconFrame(coreGrade);
				LevelFrameImage.SetColor(coreGrade.ToColor());
			}
		}

		private void RefreshManaCost() {
			if (CharacterManager.playerCharacter != null &&
				CharacterManager.playerCharacter.attackSystem != null) {
				CharacterAttackTypes attackTypes = ConvertTypeToCharacterAttackType();
				AttackEntity attack = CharacterManager.playerCharacter.attackSystem.GetAttackEntity(attackTypes);
				// If the player, the attack system or the entity is missing, m_manaCost keeps its
				// previous value.
				if (attack != null) {
					m_manaCost = attack.GetManaCost();
				}
			}
		}

		private void RefreshManaCostText() {
			if (ManaCostText == null) {
				return;
			}

			// A cost of 0 or less clears the label and hides the cover.
			if (m_manaCost <= 0) {
				ManaCostText.ResetText();
				CoverImage.SetActive(false);
				return;
			}

			ManaCostText.SetText(m_manaCost.ToString());

			// The result of TryUse on the player's mana picks blue text with no cover, or red text
			// with the cover shown.
			if (CharacterManager.playerCharacter.MyVital.mana.TryUse(m_manaCost)) {
				ManaCostText.SetColor(ColorEx.HexToColor("0078FF"));
				CoverImage.SetActive(false);
			} else {
				ManaCostText.SetColor(ColorEx.HexToColor("FF0000"));
				CoverImage.SetActive(true);
			}
		}

		private void StartRefreshEffect() {
			PunchScaleShort1Rewind();

			if (IconEffectImage != null) {
				IconEffectImage.SetAlpha(1f);
				IconEffectImage.FadeOut(0.5f);
				IconEffectImage.StartHitEffect(0.5f);
			}
		}

		private void SetProgressBarCompletedEvent() {
			if (CooldownProgressbar != null) {
				CooldownProgressbar.SetCompletedEvent(StartRefreshEffect);
			}
		}

		/// <summary>
		/// Called from OnInit so the level and mana labels start empty before any event arrives;
		/// null labels are skipped.
		/// </summary>
		private void ResetText() {
			if (LevelText != null) {
				LevelText.ResetText();
			}

			if (ManaCostText != null) {
				ManaCostText.ResetText();
			}
		}

		/// <summary>
		/// Type is serialized, and Unity stores enums by their number, so reordering or inserting
		/// members changes which slot existing objects use.
		/// </summary>
		public enum Types {
			Weapon,
			Skill,
			Dash,
			SubWeapon,
			Core,
		}
	}
}
