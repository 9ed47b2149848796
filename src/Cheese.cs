/*
 * Cheese is a drop pickup that heals the player by Value when applied. An optional
 * AcquireDelayTime blocks pickup for that long after spawning. The m_isAquirable flag makes Apply
 * take effect only once per spawn.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class Cheese : DropObject
	{
		public float AcquireDelayTime;

		private SpriteRenderer m_spriteRenderer;

		protected override void OnInit()
		{
			base.OnInit();
			m_spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}

		protected void Start()
		{
			m_type = DropObjectTypes.Cheese;
		}

		public override void OnSpawn()
		{
			base.OnSpawn();

			// 획득 지연 시간
			if (!Mathf.Approximately(0f, AcquireDelayTime))
			{
				// When a delay is set, this coroutine overrides the flag that base.OnSpawn chose:
				// false during the delay, then true.
				StartCoroutine(ProceeAcquireDelayTime());
			}
		}

		public override void Apply()
		{
			if (!m_isAquirable)
			{
				return;
			}

			base.Apply();

			// The flag is cleared before healing and despawn, so a second Apply call, such as the
			// one from the movement callback, does nothing.
			m_isAquirable = false;

			CharacterManager.playerCharacter.MyVital.HealHealth(Value);

			Despawn();
		}

		protected IEnumerator ProceeAcquireDelayTime()
		{
			m_isAquirable = false;
			yield return new WaitForSeconds(AcquireDelayTime);
			m_isAquirable = true;
		}
	}
}
