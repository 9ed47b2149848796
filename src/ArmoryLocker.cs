/*
 * Runs an armory locker for one weapon, visible only to the character it belongs to. An unowned
 * weapon stays locked behind a price prompt, and TryOperate buys it with currency and unlocks it.
 * Once the weapon is owned, Operate either equips it and rebuilds the player character, or opens
 * the passive selection dialog if it is already equipped. When the player swaps this weapon for
 * another, the weapon-changed event rolls the locker back. ForceEquip plays a timed, scripted
 * equip while character input is locked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ObmeRix.UI;

namespace ObmeRix
{
	public class ArmoryLocker : MapObject
	{
		#region public Function
		/// <summary>
		/// Lockers whose Character differs from the current character disable themselves in
		/// OnStart.
		/// </summary>
		public CharacterNames		Character;

		public WeaponNames			LockedWeapon;
		public string				LockedWeaponString;

		public PlayerCharacterSpawner PlayerCharacterSpawner;

		public Sprite[]				BackSprites;
		public Sprite[]				WeaponSprites;
		public Sprite[]				MonitorSprites;

		public SpriteRenderer		LockedBackRenderer;
		public SpriteRenderer		LockedWeaponRenderer;

		public SpriteRenderer		BackRenderer;
		public SpriteRenderer		WeaponRenderer;
		public SpriteRenderer		WeaponPassiveRenderer;
		public SpriteRenderer		MonitorRenderer;

		public Transform			DetailsPoint;
		#endregion

		/// <summary>
		/// Weapon details popup shown while the player is inside the sensor; null when none is
		/// spawned.
		/// </summary>
		private UIWeaponDetails		details;

		/// <summary>
		/// Seconds to wait after a purchase before the normal interaction prompt may reappear.
		/// </summary>
		private const float			kDelaySpawnInteraction = 0.5f;
		private const string		kInteractionTitleEquip = "Interaction_Equip";
		private const string		kInteractionTitlePassive = "Interaction_WeaponPassive";
		private const string		kInteractionTitleActivate = "Activate";

		protected override void OnStart()
		{
			if(this.Character != GameApp.data.character.CurrentCharacterName)
			{
				SetActive(false);
				return;
			}

			// Placed after the character check, so a hidden locker never runs base start-up.
			base.OnStart();

			Initialize();
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_CHANGED, OnPlayerWeaponChanged);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_CHANGED, OnPlayerWeaponChanged);
		}

		private void OnPlayerWeaponChanged(int prevWeaponTID, int newWeaponTID)
		{
			// prevWeaponTID is the weapon just replaced, so only the locker that held it rolls
			// back.
			if(BitConvert.Enum32ToInt(LockedWeapon) == prevWeaponTID)
			{
				Rollback();
			}
		}

		private void Initialize()
		{
			RefreshAnimatorParameters();
			SetInteractionTextStringKey();

			// An owned weapon is unlocked. It plays its operated pose only when the armory
			// tutorial is done and the weapon is equipped. Before that tutorial, only the price
			// prompt is removed.
			if(GameApp.data.weapon.ContainsWeapon(LockedWeapon))
			{ 
				if(GameApp.data.tutorial.IsComplete(TutorialNames.EnterArmory))
				{
					if(GameApp.data.weapon.CurrentWeaponName == LockedWeapon)
					{
						m_animator.Operate();
					}
				}
				else
				{
					m_sensor.DespawnPriceInteraction();
				}

				Unlock();
			}
			else
			{
				Lock();
				SpawnSensorPriceInteraction();
			}
		}

		private void RefreshAnimatorParameters()
		{
			if(m_animator != null)
			{
				// The animator blends on the last decimal digit of the enum value; for example, an
				// enum value of 23 gives 3.
				int weaponID = BitConvert.Enum32ToInt(LockedWeapon) % 10;
				m_animator.UpdateAnimatorFloat("Weapon", weaponID);

				int characterID = BitConvert.Enum32ToInt(Character) % 10;
				m_animator.UpdateAnimatorFloat("Character", characterID);
			}
		}

		public override bool TryOperate(PlayerCharacter player)
		{
			if(IsLocked)
			{
				if(!GameApp.data.weapon.ContainsWeapon(LockedWeapon))
				{
					// The purchase happens here, and a failed payment punches the prompt for
					// feedback.
					if(GameApp.data.currency.TryUseWithUI(Currency, Price))
					{
						ActiveWeapon();
					}
					else
					{
						if(m_sensor != null)
						{
							m_sensor.PunchScale1Interaction();
						}
					}
				}
				// A locked locker never continues to Operate in this call, even after a successful
				// purchase; the prompt returns after kDelaySpawnInteraction instead.
				return false;
			}

			if(IsOperated)
			{
				return false;
			}
			
			return true;
		}

		public override void Operate()
		{
			// The equipped weapon opens the passive dialog; any other weapon is equipped, which
			// also triggers the operate animation.
			if(GameApp.data.weapon.CurrentWeaponName == LockedWeapon)
			{
				OpenDialog();
			}
			else
			{
				if(!GameApp.data.weapon.ContainsWeapon(LockedWeapon))
				{
					GameApp.data.currency.Use(Currency, Price);
				}

				GameApp.data.weapon.SetWeapon(LockedWeapon);
				PlayerCharacterSpawner.ChangePlayerCharacterWithWeapon();
				m_animator.Operate();
			}

			if(m_sensor != null)
			{
				m_sensor.SetInteractionTextStringKey(kInteractionTitlePassive);
			}
		}

		public override void Operated()
		{
			base.Operated();
			PlayOperateSFX();
		}

		private void PlayOperateSFX()
		{
			Audio.AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(OperateSFX), position);
		}

		public override void Rollback()
		{
			// A locked locker has nothing equipped to undo.
			if(m_isLocked) return;

			// Sensing and the Equip title are reset so the player can equip this weapon again.
			m_sensor.IsSense = false;
			m_sensor.InteractionTitle = kInteractionTitleEquip;
			m_animator.Rollback();

			// 레이어 변화를 줍니다.
			gameObject.layer = 14;
		}

		private void ActiveWeapon()
		{
			GameApp.data.weapon.AddWeapon(LockedWeapon);
			GameApp.data.currency.Use(Currency, Price);
			Unlock();

			if(m_sensor != null)
			{
				m_sensor.InteractionTitle = kInteractionTitleEquip;
				m_sensor.DespawnPriceInteraction();
				m_sensor.DespawnInteraction();
			}

			// SpawnInteraction checks IsSense again after the delay, so no prompt appears if the
			// player has walked away.
			CoroutineNextTimer(kDelaySpawnInteraction, SpawnInteraction);
		}

		public void ForceEquip()
		{
			// StartCoroutine needs an active object, so the call does nothing while the locker is
			// hidden.
			if(ActiveInHierarchy)
			{
				StartCoroutine(ProcessEquip());
			}
		}

		private IEnumerator ProcessEquip()
		{
			// Input is released only when the coroutine reaches its last line, about 2.5 seconds
			// later.
			GameOption.LockCharacterInput();

			m_animator.Operate();

			yield return new WaitForSeconds(0.5f);

			var character = CharacterManager.playerCharacter;
			character.characterAnimator.AnimationForceEquip();

			SpawnOperateSFX();

			yield return new WaitForSeconds(2f);

			// Weapon data and the tutorial flag change only after the animations have had time to
			// play.
			GameApp.data.weapon.AddWeapon(LockedWeapon);
			GameApp.data.weapon.SetWeapon(LockedWeapon);
			GameApp.data.tutorial.Complete(TutorialNames.EquipUnderCityMainWeapon);

			GameOption.UnlockCharacterInput();
		}

		private void SpawnInteraction()
		{
			if(m_sensor != null && m_sensor.IsSense)
			{
				m_sensor.SpawnInteraction();
			}
		}

		private void OpenDialog()
		{
			var dialog = DialogManager.Get(DialogNames.SelectWeaponPassive);
			if(dialog != null)
			{
				dialog.Open();
				dialog.Setup(null);
				dialog.ResetClosedCallback();
			}
		}

		private void SetInteractionTextStringKey()
		{
			if(m_sensor == null)
			{
				return;
			}

			bool isContain = GameApp.data.weapon.ContainsWeapon(LockedWeapon);
			// Key choice: not owned gives Activate; owned before the main weapon tutorial gives
			// Equip; after it, equipped gives the passive title and any other case gives Equip.
			bool isMainWeaponComplete = GameApp.data.tutorial.IsComplete(TutorialNames.EquipUnderCityMainWeapon);
			bool isEquiped = GameApp.data.weapon.CurrentWeaponName == LockedWeapon;

			if(isContain)
			{
				if(isMainWeaponComplete)
				{
					if(isEquiped)
					{
						m_sensor.SetInteractionTextStringKey(kInteractionTitlePassive);
					}
					else
					{
						m_sensor.SetInteractionTextStringKey(kInteractionTitleEquip);
					}
				}
				else
				{
					m_sensor.SetInteractionTextStringKey(kInteractionTitleEquip);
				}

				Unlock();
			}
			else
			{
				m_sensor.SetInteractionTextStringKey(kInteractionTitleActivate);
			}
		}

		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();
			SpawnUIWeaponDetails();
		}

		public override void OnExitPlayerSensor()
		{
			base.OnExitPlayerSensor();
			DespawnUIWeaponDetails();
		}

		private void SpawnUIWeaponDetails()
		{
			// The null check keeps the popup to one instance across repeated sensor enters.
			if(details == null)
			{
				details = ResourceManager.SpawnWeaponDetails(LockedWeapon, DetailsPoint);
			}
		}

		private void DespawnUIWeaponDetails()
		{
			if(details != null)
			{
				details.Despawn();
				details = null;
			}
		}
	}
}
