/*
 * Food pickup that heals the player by Value. It shows a random sprite from CandidateSprites each
 * spawn and can block pickup for AcquireDelayTime. Unlike the other healing pickups, it is taken
 * only when the player's health allows healing.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class HealthFood : DropObject
	{
		public float AcquireDelayTime;
		public Sprite[] CandidateSprites;
		private SpriteRenderer m_spriteRenderer;

		protected override void OnInit()
		{
			base.OnInit();
			m_spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}

		protected void Start()
		{
			m_type = DropObjectTypes.HealthFood;
		}

		public override void OnSpawn()
		{
			base.OnSpawn();

			if (m_spriteRenderer != null && CandidateSprites != null && 0 < CandidateSprites.Length)
			{
				// Random.Range with ints excludes the upper bound, so every index is valid.
				m_spriteRenderer.sprite = CandidateSprites[Random.Range(0, CandidateSprites.Length)];
			}

			// 획득 지연 시간
			if (!Mathf.Approximately(0f, AcquireDelayTime))
			{
				StartCoroutine(ProceeAcquireDelayTime());
			}
		}

		public override void Apply()
		{
			// When healing is refused, the flag is left unchanged and the pickup stays in the
			// world, so a later Apply can still take it.
			if (!CharacterManager.playerCharacter.MyVital.health.TryHeal())
			{
				return;
			}

			if (!m_isAquirable)
			{
				return;
			}

			base.Apply();

			m_isAquirable = false;

			// A Value of zero still consumes and despawns the pickup, but no healing call is made.
			if (Value != 0)
			{
				CharacterManager.playerCharacter.MyVital.HealHealth(Value);
			}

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
