/*
 * Orb pickup that heals the player by Value on Apply, with a random sprite each spawn and an
 * optional pickup delay. It is taken whatever the player's health, and m_isAquirable makes the
 * heal happen once per spawn.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class HealthOrb : DropObject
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
			m_type = DropObjectTypes.HealthOrb;
		}

		public override void OnSpawn()
		{
			base.OnSpawn();

			if (m_spriteRenderer != null && CandidateSprites != null && 0 < CandidateSprites.Length)
			{
				m_spriteRenderer.sprite = CandidateSprites[Random.Range(0, CandidateSprites.Length)];
			}

			// 획득 지연 시간
			if (!Mathf.Approximately(0f, AcquireDelayTime))
			{
				// The delay coroutine sets the flag false, then true once AcquireDelayTime passes,
				// overriding base.OnSpawn.
				StartCoroutine(ProceeAcquireDelayTime());
			}
		}

		public override void Apply()
		{
			if (m_isAquirable)
			{
				base.Apply();

				m_isAquirable = false;

				// A zero Value still despawns the orb without healing.
				if (Value != 0)
				{
					CharacterManager.playerCharacter.MyVital.HealHealth(Value);
				}

				Despawn();
			}
		}

		protected IEnumerator ProceeAcquireDelayTime()
		{
			m_isAquirable = false;
			yield return new WaitForSeconds(AcquireDelayTime);
			m_isAquirable = true;
		}
	}
}
