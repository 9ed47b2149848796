/*
 * Teleporter map object that appears when an unlocked one is sensed. Operating it plays the
 * teleport animation and locks character input. When the operate state exits, it requests a move
 * to the next stage.
 */
using UnityEngine;

namespace ObmeRix
{
	public class StageTeleport : MapObject
	{
		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();
			if (m_isLocked)
			{
				m_sensor.DespawnInteraction();
			}
			else
			{
				Spawn();
			}
		}

		/// <summary>
		/// Only sets the flag, without calling the base Lock.
		/// </summary>
		public override void Lock()
		{
			m_isLocked = true;
		}

		public override void Unlock()
		{
			base.Unlock();
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_UPDATE, BattleMissions.Teleport);
		}

		public override void Operate()
		{
			if (m_animator != null)
			{
				// The last digit of the character TID picks the animation, for example TID 1023
				// gives Character 3.
				float num = GameApp.data.character.CurrentCharacterTID % 10;
				m_animator.UpdateAnimatorFloat("Character", num);
				m_animator.UpdateAnimatorBool("IsOperatedTeleport", true);
			}
			if (m_sensor != null)
			{
				m_sensor.DespawnInteraction();
				m_sensor.DespawnPriceInteraction();
			}
			m_isOperated = true;
			SpawnOperateSFX();
			GameOption.LockCharacterInput();
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.Teleport);
			// The player renderer is hidden one frame later, not immediately.
			CoroutineNextFrame(DisablePlayerRenderer);
		}

		private void DisablePlayerRenderer()
		{
			if (CharacterManager.playerCharacter != null)
			{
				CharacterManager.playerCharacter.DisableRenderer();
			}
		}

		public override void OnAnimatorOperateStateExit()
		{
			GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
		}
	}
}
