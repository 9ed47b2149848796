using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	// 현재 스테이지가 무기고일 때 활성화 되는 포트
	public class ArmoryPort : MapObject
	{
		public override void Operate()
		{
			if (m_animator != null)
			{
				// The ones digit of the character TID picks the animator's "Character" float, so
				// TID 1023 gives 3.
				int num = GameApp.data.character.CurrentCharacterTID % 10;
				m_animator.UpdateAnimatorFloat("Character", num);
			}

			// The animator value is set before the base operate step so that step already sees the
			// right character.
			base.Operate();

			// 플레이어를 잠시지만 보이지 않도록 한다.
			DisablePlayerCharacterRenderer();

			// 플레이어 행동을 잠근다.
			GameOption.LockCharacterInput();

			// 무기고에서 바로 보스전으로 이어진다.
			StartCoroutine(ProcessMoveNextStage());
		}

		private void DisablePlayerCharacterRenderer()
		{
			if (CharacterManager.playerCharacter != null)
			{
				CharacterManager.playerCharacter.DisableRenderer();
			}
		}

		/// <summary>
		/// The stage change waits two seconds after the start event, while the player is hidden and
		/// input is locked.
		/// </summary>
		private IEnumerator ProcessMoveNextStage()
		{
			// 게임이 시작된 것을 알린다.
			GlobalEvent.Send(GlobalEventType.GAME_STARTED);

			// The revive count is reset here because the armory leads straight into the boss
			// stage.
			GameApp.data.character.ResetReviveCount();

			yield return new WaitForSeconds(2f);

			// 다음 스테이지로 이동
			GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
		}
	}
}
