/*
 * One of a gear printer's trade slots. Setup shows the given gear's icon and owned level; Operate,
 * when the slot is unlocked and not operated, downgrades that owned gear by one and tells the
 * GearPrinter to finish, which grants the printer's gear. Entering and leaving the player sensor
 * unlock and lock the slot, so it is used only while the player stands at it.
 */
using ObmeRix.Data.Game;

namespace ObmeRix
{
	// 기어 교환소에서 교환 가능한 기어
	public class GearForExchange : MapObject
	{
		public GearPrinter GearPrinter;
		public GearRenderer[] Renderers;
		public NumberRenderer NumberRenderer;

		private GearNames m_gearName;

		public void Setup(int gearTID)
		{
			// Converts the TID to the GearNames value with the same integer code.
			Setup(gearTID.IntToEnum32<GearNames>());
		}

		public void Setup(GearNames gearName)
		{
			m_gearName = gearName;

			// 기어 설정
			if (Renderers != null)
			{
				for (int i = 0; i < Renderers.Length; i++)
				{
					Renderers[i].SetSprite(gearName);
				}
			}

			RefreshNumber();

			// 플레이어가 접속했을 때 교환 가능하다는 강조 표시를 한다.
			if (m_sensor != null)
			{
				// The sensor is locked after setup and unlocked again by Spawn.
				m_sensor.Lock();
			}
		}

		public override void Spawn()
		{
			base.Spawn();

			// 스폰
			if (m_sensor != null)
			{
				m_sensor.Unlock();
			}
		}

		public override void Operate()
		{
			if (m_isLocked)
			{
				return;
			}

			if (m_isOperated)
			{
				return;
			}

			// An unowned gear cannot be traded; Failure runs instead and nothing changes.
			if (GameApp.data.gear.ContainsKey(m_gearName))
			{
				GameApp.data.gear.Downgrade(m_gearName);

				// The number is refreshed after the downgrade so the slot shows the new level.
				RefreshNumber();

				// 애니메이션 처리
				if (m_animator != null)
				{
					m_animator.Operate();
				}

				SpawnOperateSFX();

				GearPrinter.Operated();
			}
			else
			{
				Failure();
			}
		}

		private void RefreshNumber()
		{
			if (NumberRenderer != null)
			{
				if (GameApp.data.gear.ContainsKey(m_gearName))
				{
					XGear xgear = GameApp.data.gear.Find(m_gearName);
					// Shows the owned level; an unowned gear shows 0 with the second argument
					// false.
					NumberRenderer.Setup(xgear.Level, true);
				}
				else
				{
					NumberRenderer.Setup(0, false);
				}
			}
		}

		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();

			// 잠금 해제되었음을 표시한다.
			Unlock();
		}

		public override void OnExitPlayerSensor()
		{
			base.OnExitPlayerSensor();

			// 잠금 되었음을 표시한다.
			Lock();
		}
	}
}
