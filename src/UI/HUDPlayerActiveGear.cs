/*
 * Drives the HUD slot for the player's active gear: its icon, cover and cooldown bar. Spawn, gear
 * registration, gear unregistration and gear level-up events each play StartRefreshEffect. All of
 * them except level-up also reload the icon from GameApp.data.gear.ActiveGearName. On spawn the
 * player's gear system is handed the cooldown bar, and on unregistration the bar's time text and
 * slider are reset. Input device changes reload the input icon.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {

	public class HUDPlayerActiveGear : XBehaviour {
		public UCBaseImage IconImage;
		public UCBaseImage IconEffectImage;
		public UCBaseImage CoverImage;
		public UCBaseImage FrameImage;
		public UICooldownProgressBar CooldownProgressbar;
		public UIInputIcon InputIcon;

		protected override void OnStart() {
			base.OnStart();

			// Clears any sprite set on the frame before events arrive.
			ResetFrameSprite();
			LoadInputIcon();

			SetProgressBarCompletedEvent();
		}

		protected override void RegisterGlobalEvent() {
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_GEAR_LEVEL_UP, OnPlayerActiveGearLevelUp);
			GlobalEvent<int>.Register(GlobalEventType.PLAYER_GEAR_ACTIVE_REGISTERED, OnPlayerActiveGearRegistered);
			GlobalEvent.Register(GlobalEventType.PLAYER_GEAR_ACTIVE_UNREGISTERED, OnPlayerActiveGearUnregistered);
			GlobalEvent.Register(GlobalEventType.INPUT_DEVICE_CHANGED, LoadInputIcon);
		}

		protected override void UnregisterGlobalEvent() {
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
			GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_GEAR_LEVEL_UP, OnPlayerActiveGearLevelUp);
			GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_GEAR_ACTIVE_REGISTERED, OnPlayerActiveGearRegistered);
			GlobalEvent.Unregister(GlobalEventType.PLAYER_GEAR_ACTIVE_UNREGISTERED, OnPlayerActiveGearUnregistered);
			GlobalEvent.Unregister(GlobalEventType.INPUT_DEVICE_CHANGED, LoadInputIcon);
		}

		private void OnPlayerCharacterSpawned() {
			StartRefreshEffect();
			LoadIconSprite();
			CharacterManager.playerCharacter.gearSystem.SetActiveGearCooldownProgressBar(CooldownProgressbar);
		}

		private void OnPlayerActiveGearLevelUp(int gearTID, int gearLevel) {
			StartRefreshEffect();
		}

		private void OnPlayerActiveGearRegistered(int gearTID) {
			StartRefreshEffect();
			LoadIconSprite();
		}

		private void OnPlayerActiveGearUnregistered() {
			StartRefreshEffect();
			LoadIconSprite();

			// Resetting the bar here keeps the time text and slider of the removed gear from
			// staying on screen.
			if (CooldownProgressbar != null) {
				CooldownProgressbar.ResetLastTimeText();
				CooldownProgressbar.ResetSliderValue();
			}
		}

		private void LoadIconSprite() {
			// With no active gear only the cover is shown; the icon and the bar keep their
			// previous sprites.
			if (GameApp.data.gear.ActiveGearName == GearNames.None) {
				CoverImage.SetActive(true);
				return;
			}

			CoverImage.SetActive(false);
			Sprite iconSprite = SpriteEx.GetGearIcon(GameApp.data.gear.ActiveGearName);
			// A null icon leaves both sprites unchanged.
			if (iconSprite != null) {
				CooldownProgressbar.SetSprite(iconSprite);
				IconImage.SetSprite(iconSprite);
			}
		}

		private void StartRefreshEffect() {
			PunchScaleShort1Rewind();

			if (IconEffectImage != null) {
				// Alpha is forced to 1 before FadeOut, so the half-second fade starts from fully
				// visible.
				IconEffectImage.SetAlpha(1f);
				IconEffectImage.FadeOut(0.5f);
				IconEffectImage.StartHitEffect(0.5f);
			}
		}

		private void SetProgressBarCompletedEvent() {
			if (CooldownProgressbar != null) {
				// The bar calls StartRefreshEffect when its completed event fires, so the icon
				// flashes each time.
				CooldownProgressbar.SetCompletedEvent(StartRefreshEffect);
			}
		}

		private void ResetFrameSprite() {
			if (FrameImage != null) {
				FrameImage.SetSprite(null);
			}
		}

		private void LoadInputIcon() {
			if (InputIcon != null) {
				InputIcon.LoadIcon();
			}
		}
	}
}
