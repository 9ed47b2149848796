/*
 * Drives the HUD slot for the player's active hyper core: its icon, grade frame, level, mana cost
 * and cooldown bar. Global events for spawn, core add and remove, core change and mana change each
 * call a subset of the Refresh methods. coreInfo holds the core found for CoreAttackMethods.Active
 * and is reloaded only in RefreshCore, so the other refreshes read whatever it last held. m_level,
 * m_grade and m_manaCost cache the last shown values, so labels and frames are rewritten only when
 * a value changes. StartRefreshEffect flashes the icon when the cooldown bar completes or the core
 * changes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {
	public class HUDPlayerActiveCore : XBehaviour {
		public UCBaseImage IconImage;
		public UCBaseImage IconEffectImage;
		public UCBaseImage CoverImage;
		public UCBaseImage FrameImage;
		public UCBaseImage LevelFrameImage;
		public UCBaseText LevelText;
		public UCBaseText ManaCostText;
		public GameObject LevelGroup;
		public UICooldownProgressBar CooldownProgressbar;
		public UIInputIcon InputIcon;

		/// <summary>
		/// Starts at the enum's default value, so a core whose grade equals that value never
		/// triggers the frame and colour update in RefreshGrade.
		/// </summary>
		private Grades m_grade;
		private int m_level = 0;
		private int m_manaCost = 0;
		private ObmeRix.Data.XCore coreInfo = null;

		protected override void OnStart() {
			base.OnStart();

			// Cleared here because RefreshLevel writes text only when the level differs from
			// m_level, which starts at 0. A level of 0 therefore leaves this label empty.
			LevelText.SetText(null);

			OnInputDeviceChanged();
			SetProgressBarCompletedEvent();
		}

		protected override void RegisterGlobalEvent() {
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent.Register(GlobalEventType.PLAYER_HYPER_CORE_ADDED, OnPlayerHyperCoreAdded);
			GlobalEvent.Register(GlobalEventType.PLAYER_HYPER_CORE_REMOVED, OnPlayerHyperCoreRemoved);
			GlobalEvent.Register(GlobalEventType.PLAYER_HYPER_CORE_CHANGED, OnPlayerHyperCoreLevelChanged);
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaValueChanged);

			GlobalEvent.Register(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
		}

		protected override void UnregisterGlobalEvent() {
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent.Unregister(GlobalEventType.PLAYER_HYPER_CORE_ADDED, OnPlayerHyperCoreAdded);
			GlobalEvent.Unregister(GlobalEventType.PLAYER_HYPER_CORE_REMOVED, OnPlayerHyperCoreRemoved);
			GlobalEvent.Unregister(GlobalEventType.PLAYER_HYPER_CORE_CHANGED, OnPlayerHyperCoreLevelChanged);
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaValueChanged);

			GlobalEvent.Unregister(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
		}

		private void OnPlayerCharacterSpawned() {
			RefreshCore();
		}

		private void OnPlayerHyperCoreAdded() {
			RefreshCore();
			StartRefreshEffect();
		}

		private void OnPlayerHyperCoreRemoved() {
			RefreshCore();
			StartRefreshEffect();
		}

		/// <summary>
		/// coreInfo is not looked up again here; the object cached by the last RefreshCore supplies
		/// the grade and level.
		/// </summary>
		private void OnPlayerHyperCoreLevelChanged() {
			RefreshGrade();
			RefreshLevel();
			RefreshManaCost();
			RefreshManaCostText();
			StartRefreshEffect();
		}

		private void OnPlayerCharacterManaValueChanged() {
			RefreshManaCost();
			RefreshManaCostText();
		}

		private void RefreshCore() {
			coreInfo = GameApp.data.core.Find(CoreAttackMethods.Active);

			RefreshGrade();
			RefreshLevel();
			RefreshManaCost();
			RefreshManaCostText();
			LoadIconSprite();
			SetCooldownProgressBar();
		}

		private void LoadIconSprite() {
			// With no active core, both icons keep whatever sprite they already had.
			if (coreInfo != null) {
				string iconName = coreInfo.Name.ToLowerString();
				CooldownProgressbar.LoadAndSetSprite("playerattack_icon_{0}", iconName);
				IconImage.LoadAndSetSprite("playerattack_icon_{0}", iconName);
			}
		}

		private void SetCooldownProgressBar() {
			if (CharacterManager.playerCharacter != null) {
				CharacterManager.playerCharacter.coreSystem.SetHyperCoreCooldownProgressbar(CooldownProgressbar);
			}
		}

		private void RefreshLevel() {
			int level = 0;
			bool containsCoreMethod = GameApp.data.core.ContainsMethod(CoreAttackMethods.Active);
			// The level group is shown whenever an active core method exists, even if coreInfo is
			// null and the level falls back to 0.
			LevelGroup.SetActive(containsCoreMethod);

			if (containsCoreMethod) {
				if (coreInfo != null) {
					level = coreInfo.Level;
				}
			}

			// Example: a change from level 0 to 3 sets the text once, and a later refresh at level
			// 3 writes nothing.
			if (m_level != level) {
				m_level = level;
				LevelText.SetText(StringGetter.GetLevel(level));
			}
		}

		private void RefreshManaCost() {
			if (CharacterManager.playerCharacter != null &&
				CharacterManager.playerCharacter.coreSystem != null) {
				AttackEntity active = CharacterManager.playerCharacter.coreSystem.CurrentAttackEntity;
				// If the player, the core system or the attack entity is missing, m_manaCost keeps
				// its previous value.
				if (active != null) {
					m_manaCost = active.GetManaCost();
				}
			}
		}

		public void RefreshManaCostText() {
			if (ManaCostText == null) {
				return;
			}

			// A cost of 0 or less means there is no cost to show, so the text is cleared and the
			// cover hidden.
			if (m_manaCost <= 0) {
				ManaCostText.SetText(null);
				CoverImage.SetEnabled(false);
				return;
			}

			ManaCostText.SetText(m_manaCost.ToString());

			// The result of TryUse on the player's mana picks the look: blue text and no cover on
			// success, red text and the cover on failure.
			if (CharacterManager.playerCharacter.MyVital.mana.TryUse(m_manaCost)) {
				ManaCostText.SetColor(ColorEx.HexToColor("0078FF"));
				CoverImage.SetEnabled(false);
			} else {
				ManaCostText.SetColor(ColorEx.HexToColor("FF0000"));
				CoverImage.SetEnabled(true);
			}
		}

		private StringBuilder sb = new StringBuilder();
		private void RefreshGrade() {
			if (coreInfo != null) {
				Grades coreGrade = coreInfo.Grade.IntToEnum32<Grades>();
				if (coreGrade != m_grade) {
					m_grade = coreGrade;
					FrameImage.Image.SetGradeIconFrame(coreGrade);
					LevelFrameImage.SetColor(m_grade.ToColor());
				}
			}
		}

		private void StartRefreshEffect() {
			PunchScaleShort1Rewind();

			if (IconEffectImage != null) {
				// Alpha is forced to 1 first, so the half-second fade always starts from fully
				// visible.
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

		private void OnInputDeviceChanged() {
			if (InputIcon != null) {
				InputIcon.LoadIcon();
			}
		}
	}
}
