/*
 * Adds player-only behaviour on top of Character. It registers itself as CharacterManager's player
 * on start and on each spawn, and clears that registration on despawn only if it is still the
 * registered player. Initialize restores health and mana from GameApp.data.vital, or saves the
 * current vitals there on the first run, and OnRelease saves them back. Death and Despawn share
 * the saved revive count: OnDie reads it before Despawn spends one. It also derives a crouch
 * collider from the collider captured at init.
 */
using UnityEngine;

namespace ObmeRix
{
	public class PlayerCharacter : Character
	{
		/// <summary>
		/// The normal values are captured once from boxCollider2D in OnInit; the sit values are
		/// derived from them.
		/// </summary>
		private Vector2 normalColliderOffset;
		private Vector2 normalColliderSize;

		private Vector2 sitColliderOffset;
		private Vector2 sitColliderSize;

		public override CharacterTypes Type
		{
			get { return CharacterTypes.Player; }
		}

		protected override void OnInit()
		{
			base.OnInit();
			SaveColliderSizeAndOffset();
		}

		/// <summary>
		/// A new player is the player from its start: its sensors may touch map objects before OnSpawn runs.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();
			CharacterManager.SetPlayerCharacter(this);
		}

		public override void OnSpawn()
		{
			// Spawns that arrive before OnStart are ignored completely, including the health
			// change and the registration below.
			if (isStarted == false)
			{
				return;
			}

			if (GameApp.data.character.IsRevivable())
			{
				// Health is set to 1 before base.OnSpawn runs, so the base spawn already sees that
				// value.
				MyVital.health.SetCurrentValue(1);
			}

			base.OnSpawn();

			CharacterManager.SetPlayerCharacter(this);

			if (characterRenderer != null)
			{
				characterRenderer.RefreshWeaponEmission();
			}
		}

        public override void OnSpawnAnimation()
        {
            MyVital.SetGameObjectLayer();
            MyVital.SetColliderEnabled(true);
        }

        protected override void Initialize()
		{
			base.Initialize();

			if (this.coreSystem != null)
			{
				this.coreSystem.Initialize();
			}

			if (this.gearSystem != null)
			{
				this.gearSystem.Initialize();
			}

			if (this.cookingSystem != null)
			{
				this.cookingSystem.Initialize();
			}

			if (this.traitSystem != null)
			{
				this.traitSystem.Initialize();
			}

			if (this.skillSystem != null)
			{
				this.skillSystem.OnSpawn();
			}

			if (this.droneSystem != null)
			{
				this.droneSystem.OnSpawn();
			}

			if (MyVital != null)
			{
				// On the first run the saved vitals are still default, so the current vitals
				// become the baseline. Later runs copy health and mana back from the saved data.
				if (GameApp.data.vital.IsDefault())
				{
					GameApp.data.vital.Save(MyVital);
				}
				else
				{
					MyVital.health.SetCurrentValue(GameApp.data.vital.CurrentHealth);

					MyVital.mana.SetCurrentValue(GameApp.data.vital.CurrentMana);

					// Only the barrier bar is spawned and refreshed here. The barrier value itself
					// is not set in this method.
					if (GameApp.data.vital.CurrentBarrier > 0)
					{
						MyVital.barrier.SpawnProgressBar();
						MyVital.barrier.RefreshProgressBar();
					}
				}
			}

			// The event is sent only after every subsystem is initialized and the vitals are
			// restored.
			GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SPAWNED);
		}

		protected override void InitializeAttack()
		{
			base.InitializeAttack();

			if (GameApp.data.setting.EasyMode)
			{
				if (buffSystem != null)
				{
					buffSystem.Add(BuffNames.EasyMode);
				}
			}
		}

		public override void OnDespawn()
		{
			base.OnDespawn();

			// Another player may have registered since this one spawned; the check keeps a newer
			// registration in place.
			if (CharacterManager.playerCharacter == this)
			{
				CharacterManager.ResetPlayerCharacter();
			}
		}

		protected override void OnRelease()
		{
			base.OnRelease();

			if (MyVital != null)
			{
				// These saved values are what Initialize copies back on the next spawn.
				GameApp.data.vital.Save(MyVital);
			}
		}

		protected override void OnDamage(DamageInfo damageInfo)
		{
			base.OnDamage(damageInfo);

			PlayRendererDamage();
			StartPlayerImmunity();

			if (parryingSystem != null)
			{
				parryingSystem.StopContinuousParrying();
			}

			GlobalEvent<DamageInfo>.Send(GlobalEventType.PLAYER_CHARACTER_DAMAGED, damageInfo);
			XCameraManager.Instance.Shake(ProCamera.CameraShakePro.ShakeNames.PlayerCharacterDamagedShake);
			JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerDamage);
		}

		protected override bool TryDamageAnimation(DamageInfo damageInfo)
		{
			// Only a result of exactly 0 skips the damage animation; any other value plays it.
			if (damageInfo.resultDamageValue == 0)
			{
				return false;
			}

			return true;
		}

		protected override void OnDie(DamageInfo damageInfo)
		{
			base.OnDie(damageInfo);

			XCameraManager.Instance.SetBackgroundColor(Color.red);
			XCameraManager.Instance.ActivateBlackNWhiteCamera(3f);
			XCameraManager.Instance.Shake(ProCamera.CameraShakePro.ShakeNames.PlayerCharacterDiedShake);

			if (XTimeManager.Instance.TrySlowMotion(SlowDownTypes.PlayerDie))
			{
				XTimeManager.Instance.DoSlowMotion(SlowDownTypes.PlayerDie);
			}

			JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerDie);

			// OnDie reads ReviveCount before Despawn changes it. With 0 left, in-game data is
			// removed here and Despawn sends DESPAWNED. Otherwise Despawn spends one revive and
			// sends REVIVE.
			if (GameApp.data.character.ReviveCount == 0)
			{
				GameApp.data.RemoveIngameData();
			}

			GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DIED);
		}

		public override void Despawn()
		{
			base.Despawn();

			if (GameApp.data.character.ReviveCount == 0)
			{
				GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DESPAWNED);
			}
			else
			{
				GameApp.data.character.UseReviveCount();
				GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_REVIVE);
			}
		}

		public void SaveColliderSizeAndOffset()
		{
			if (boxCollider2D != null)
			{
				normalColliderOffset = boxCollider2D.offset;
				normalColliderSize = boxCollider2D.size;

				// The crouch box keeps the same bottom edge at half the height. For example,
				// offset (0,0) and size (1,2) give sit offset (0,-0.5) and size (1,1). The bottom
				// stays at -1 while the top drops from 1 to 0.
				sitColliderOffset = new Vector2(normalColliderOffset.x, normalColliderOffset.y - normalColliderSize.y * 0.25f);
				sitColliderSize = new Vector2(normalColliderSize.x, normalColliderSize.y * 0.5f);
			}
		}

		public void LoadNormalCollider()
		{
			// Assumes boxCollider2D exists; SaveColliderSizeAndOffset stores sizes only when it
			// does.
			boxCollider2D.size = normalColliderSize;
			boxCollider2D.offset = normalColliderOffset;

			MyVital.LoadNormalCollider();
		}

		public void LoadCrouchCollider()
		{
			boxCollider2D.size = sitColliderSize;
			boxCollider2D.offset = sitColliderOffset;

			MyVital.LoadSitCollider();
		}
}
}
