/*
 * Boss monster that adds pattern data, optional automatic targeting of the player and
 * boss-specific reactions to damage, death and despawn on top of MonsterCharacter. Incoming damage
 * makes the pattern system reload its patterns and broadcasts a damage event. Death starts a boss
 * slow motion when the time manager allows one and broadcasts a death event. Despawn drops the
 * reward before announcing the despawn. Event registration and unregistration are overridden as a
 * pair so the player-spawn listener is added and removed together with the base listeners.
 */
using DG.Tweening;
using System;
using ObmeRix;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix
{
	/// <summary>
	/// Parameterless UnityEvent subclass; the Serializable attribute lets Unity serialize it as a
	/// field.
	/// </summary>
	[Serializable]
	public class OnUnlockCharacterPhase : UnityEvent { }

	public class BossCharacter : MonsterCharacter
	{
		public Order PatternOrder;
		public XGacha Gacha;
		public XPattern[] Patterns;

		public bool IsStartPattern = false;
		public bool IsWaitPattern = false;

		public bool IsMidBoss = false;
		public bool UseAutoTargetSetting = false;
		/// <summary>
		/// Reads the cooldown flag of the pattern currently selected by PatternOrder.
		/// </summary>
		public bool IsCooldownPattern => CurrentPattern.IsCooldown;

		/// <summary>
		/// Indexes Patterns with PatternOrder.current, so that index has to stay within the array
		/// bounds whenever this is read.
		/// </summary>
		public XPattern CurrentPattern => Patterns[PatternOrder.current];
		public XPatternStep CurrentPatternStep => CurrentPattern.GetStep();

		public override CharacterTypes Type => CharacterTypes.Boss;

		protected override void OnStart()
		{
			base.OnStart();

			// A mid-boss starts with its renderer disabled, but only when a renderer is assigned.
			if (IsMidBoss)
			{
				if (characterRenderer != null)
				{
					characterRenderer.SetEnabled(false);
				}
			}
		}

		public override void Despawn()
		{
			// The reward is dropped before the despawn event goes out, so listeners run after the
			// drop.
			DropReward();
			GlobalEvent<BossCharacter>.Send(GlobalEventType.BOSS_MONSTER_CHARACTER_DESPAWNED, this);
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			// Must match the Unregister call below so the handler is removed on teardown.
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
		}

		void OnPlayerCharacterSpawned()
		{
			// With UseAutoTargetSetting off, a player spawn leaves the boss's target unchanged.
			if (UseAutoTargetSetting)
			{
				SetTargetVitalToPlayerCharacter();
			}
		}

		public void SetTargetVitalToPlayerCharacter()
		{
			// When no player character exists the target is left as it is.
			if (CharacterManager.playerCharacter != null)
			{
				SetTargetVital(CharacterManager.playerCharacter.MyVital);
			}
		}

		protected override void OnDamage(DamageInfo damageInfo)
		{
			base.OnDamage(damageInfo);

			if (this.patternSystem != null)
			{
				// Patterns are reloaded on every hit, after the base damage handling has run.
				this.patternSystem.LoadPatterns();
			}
			GlobalEvent<SID>.Send(GlobalEventType.BOSS_MONSTER_CHARACTER_DAMAGED, this.SID);
		}

		protected override void OnDie(DamageInfo damageInfo)
		{
			base.OnDie(damageInfo);

			StartSlowMotion();
			SendGlobalEventBossDied();
		}

		void StartSlowMotion()
		{
			// The slow motion runs only when TrySlowMotion returns true for the boss-death type.
			if (XTimeManager.Instance.TrySlowMotion(SlowDownTypes.BossDie))
			{
				XTimeManager.Instance.DoSlowMotion(SlowDownTypes.BossDie);
			}
		}

		void SendGlobalEventBossDied()
		{
			GlobalEvent<BossCharacter>.Send(
				GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, this);
		}
	}
}
