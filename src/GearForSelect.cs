/*
 * One selectable gear in a MultishopGearBox. Setup stores the gear name and grade and sets its
 * icons; Spawn unlocks the sensor and adds a legendary VFX for legendary gears. Operating an
 * unlocked slot grants or levels the gear, posts the notice and calls GearBox.Operated;
 * ForceOperated shuts the slot down by locking the sensor, removing its effects and resetting its
 * layer. Entering and leaving the player sensor toggle the lock and the details popup.
 */
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
	public class GearForSelect : MapObject
	{
		public int Index;
		public MultishopGearBox GearBox;
		public GearRenderer[] Renderers;

		public Transform UIDetailsPoint;
		private UIGearDetails UIDetails;

		private GearNames m_gearName;
		private Grades m_gearGrade;

		private AutoDespawn m_legendaryVFX;

		public void Setup(GearNames gearName)
		{
			// 기어 이름 설정
			m_gearName = gearName;

			// 기어 등급 설정
			GearData gearData = JsonDataManager.FindGearDataClone(gearName);
			// Without data, m_gearGrade keeps its previous value, which still decides the
			// legendary VFX in Spawn.
			if (gearData != null)
			{
				m_gearGrade = gearData.Grade;
			}

			// 기어 설정
			if (Renderers != null)
			{
				for (int i = 0; i < Renderers.Length; i++)
				{
					Renderers[i].SetSprite(gearName);
				}
			}

			// 플레이어가 접속했을 때 구매 가능하다는 강조 표시를 한다.
			if (m_sensor != null)
			{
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

			// Legendary 등급일 경우 VFX
			if (m_gearGrade == Grades.Legendary)
			{
				SpawnLegendaryVFX();
			}
			else
			{
				DespawnLegendaryVFX();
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

			base.Operate();

			// AddGear runs before GearBox.Operated, so the gear is granted before the box reacts.
			AddGear();

			GearBox.Operated();
		}

		private void AddGear()
		{
			GearData gearData = JsonDataManager.FindGearDataClone(m_gearName);
			if (gearData == null)
			{
				return;
			}

			// Gears with a positive MaxLevel are added the first time and upgraded after; others
			// only send PLAYER_GEAR_APPLIED.
			if (gearData.MaxLevel > 0)
			{
				if (GameApp.data.gear.ContainsKey(m_gearName))
				{
					GameApp.data.gear.Upgrade(m_gearName);
				}
				else
				{
					GameApp.data.gear.Add(m_gearName);
				}
			}
			else
			{
				// The enum's integer value is sent as the TID here.
				GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_APPLIED, m_gearName.Enum32ToInt());
			}

			if (m_gearName != GearNames.None)
			{
				GlobalEvent<GearNames>.Send(GlobalEventType.UI_GEAR_NOTICE_OPEN, m_gearName);
			}
		}

		public void ForceOperated()
		{
			if (m_animator != null)
			{
				m_animator.Operated();
			}

			// 센서에 대한 처리
			if (m_sensor != null)
			{
				m_sensor.Lock();
			}

			DespawnOperateSFX();

			// VFX Despawn
			DespawnLegendaryVFX();

			// Layer 0 is Unity's Default layer, so the object leaves its configured layer.
			gameObject.layer = 0;
		}

		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();

			// 잠금 해제되었음을 표시한다.
			Unlock();

			SpawnUIGearDetails();
		}

		public override void OnExitPlayerSensor()
		{
			base.OnExitPlayerSensor();

			// 잠금 되었음을 표시한다.
			Lock();

			DespawnUIGearDetails();
		}

		private void SpawnUIGearDetails()
		{
			// Spawned even before Setup has run; the popup uses the current name and grade fields.
			UIDetails = ResourceManager.SpawnGearDetails(m_gearName, m_gearGrade, UIDetailsPoint);
		}

		private void DespawnUIGearDetails()
		{
			if (UIDetails != null)
			{
				UIDetails.Despawn();
				UIDetails = null;
			}
		}

		private void SpawnLegendaryVFX()
		{
			string vfxName = "fx_gear_legendary";
			m_legendaryVFX = ResourceManager.SpawnVFX(vfxName, transform, true);
		}

		private void DespawnLegendaryVFX()
		{
			if (m_legendaryVFX != null)
			{
				m_legendaryVFX.ForceDespawn();
			}
		}
	}
}
