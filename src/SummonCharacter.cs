/*
 * Sets up a summoned character. It moves its object tree to layer 26 and targets only the layer
 * mask 1 << 12. It drops its current target when a dead monster's SID matches that target. On
 * reset it clears the animator commands, resets chasing, restarts its behaviour tree and resets
 * its vitals, showing a health bar when configured.
 */
using UnityEngine;

namespace ObmeRix
{
	public class SummonCharacter : Character
	{
		public int Level;

		protected override void OnInit()
		{
			base.OnInit();

			// Applied recursively, so child objects share the layer too.
			GameLayer.SetLayerRecursively(gameObject, 26);

			// A mask with only bit 12 set, so exactly one layer is targeted.
			TargetLayer = 1 << 12;
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent<MonsterCharacter>.Register(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent<MonsterCharacter>.Unregister(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
		}

		protected override void ResetValues()
		{
			base.ResetValues();

			if (characterAnimator != null)
			{
				// An empty CommandInfo sets the animator parameters from a blank command.
				characterAnimator.UpdateAnimatorParameters(new CommandInfo());
			}

			if (chaseSystem != null)
			{
				chaseSystem.ResetValues();
			}

			if (behaviourTree != null)
			{
				behaviourTree.RestartBehaviour();
			}

			if (MyVital != null)
			{
				MyVital.ResetValue();

				if (MyVital.health.UseSpawnedProgressBarAtStart)
				{
					MyVital.health.SpawnProgressBar();
					MyVital.health.RefreshProgressBar();
				}
			}
		}

		protected override void InitializeAttack()
		{
			base.InitializeAttack();

			if (detectSystem != null)
			{
				// 타겟을 찾습니다.
				detectSystem.DoDetect();
			}
		}

		protected override void ApplyCharacterData()
		{
			base.ApplyCharacterData();

			if (DataCharacter != null)
			{
				if (chaseSystem != null)
				{
					chaseSystem.SetJumpMinHeight(DataCharacter.JumpMinHeight);
				}
			}
		}

		protected override void OnDamage(DamageInfo damageInfo)
		{
			base.OnDamage(damageInfo);

			if (characterRenderer != null)
			{
				characterRenderer.StartBlendColor(ColorNames.BlendDamage);
			}
		}

		private void OnMonsterCharacterDied(MonsterCharacter monster)
		{
			// Matching is by SID rather than by reference. Deaths of other monsters leave the
			// target unchanged.
			if (TargetVital != null && TargetVital.SID == monster.SID)
			{
				ResetTargetVital();
			}
		}
	}
}
