using UnityEngine;
using ObmeRix.Data;
using ObmeRix.UI;

namespace ObmeRix
{
	/// <summary>
	/// 재사용 대기시간 CoolDown.
	/// </summary>
	public class XCooldown
	{
		private HitmarkNames hitmarkName;
		private GearNames gearName;
		private bool isCooldown;	// 현재 재사용 대기시간 활성화 여부

		private float elapsedTime;	// 현재 재사용 대기시간까지 흐른 시간
		private float duration;		// 재사용 대기시간 최대 시간

		private float reductionRate;    // 재사용 대기시간 감소 스텟, 재사용 대기시간 감소율 
		private float fixedReduction;   // 재사용 대기시간 감소 스텟, 재사용 고정 대기시간 감소율

		public bool CheckIgnore(Character owner)
		{
			return false;
		}

		public void SetHitmark(HitmarkNames hitmarkName)
		{
			this.hitmarkName = hitmarkName;
		}

		public void SetGear(GearNames gearName)
		{
			this.gearName = gearName;
		}

		public void SetDuration(float duration)
		{
			this.duration = duration;
		}

		/// <summary>
		/// 경과시간 누칙합니다.
		/// </summary>
		/// <returns>더해진 후의 경과시간</returns>
		public float AddElapsedTime(float elapsedTime)
		{
			this.elapsedTime += elapsedTime;
			return this.elapsedTime;
		}

		/// <summary>
		/// 경과시간을 초기화합니다.
		/// </summary>
		public void ResetElapsedTime()
		{
			elapsedTime = 0f;
		}

		/// <summary>
		/// 재사용 대기시간 감소 값을 설정합니다.
		/// </summary>
		public void SetReduction(float reduction)
		{
			// Only the rate is replaced. Any fixed reduction stays as it was.
			reductionRate = reduction;

			if (reduction > 0f)
			{
				LogInfo("{0}` 재사용 대기시간 감소 값 설정. {1}", NameString, reduction);
			}
		}

		/// <summary>
		/// 현재 재사용 대기시간을 가지고 있는지 설정합니다.
		/// </summary>
		public void SetCooldown(bool value)
		{
			isCooldown = value;
		}


		#region 재사용 대기시간 Cooldown 스텟 적용

		/// <summary>
		/// 일반공격 재사용 대기시간 스텟을 적용합니다.
		/// </summary>
		public void ApplyAttackReductionStat(Character owner)
		{
			float value = owner.statSystem.FindValue(StatNames.AttackCooldownReduction);
			reductionRate = value;

			if (reductionRate > 0f)
			{
				LogInfo("{0}` 일반공격의 재사용 대기시간 감소 값 적용. . {1}",
					NameString,
					reductionRate);
			}
		}

		/// <summary>
		/// 스킬공격 재사용 대기시간 스텟을 적용합니다.
		/// </summary>
		public void ApplySkillReductionStat(Character owner)
		{
			// 스킬공격의 재사용 대기시간 감소율
			float value = owner.statSystem.FindValue(StatNames.SkillCooldownReduction);
			reductionRate = value;
			if (reductionRate > 0f)
			{
				LogInfo("{0}` 스킬공격의 재사용 대기시간 감소 값 적용. . {1}%",
					NameString,
					reductionRate);
			}

			value = owner.statSystem.FindValue(StatNames.FixedSkillCooldownReduction);
			fixedReduction = value;
			if (fixedReduction > 0f)
			{
				LogInfo("{0}` 스킬공격의 재사용 대기시간 감소 값 적용. . {1}",
					NameString,
					fixedReduction);
			}
		}

		/// <summary>
		/// 보조무기 공격 재사용 대기시간 스텟을 적용합니다.
		/// </summary>
		public void ApplySubWeaponReductionStat(Character owner)
		{
			float value = owner.statSystem.FindValue(StatNames.SubWeaponCooldownReduction);
			reductionRate = value;

			if (reductionRate > 0f)
			{
				LogInfo("{0}` 보조무기 공격의 재사용 대기시간 감소 값 적용. . {1}",
					NameString,
					reductionRate);
			}
		}

		/// <summary>
		/// 하이퍼코어 재사용 대기시간 스텟을 적용합니다.
		/// </summary>
		public void ApplyHyperCoreReductionStat(Character owner, CoreNames coreName)
		{
			CoreData coreData = JsonDataManager.FindCoreDataClone(coreName);
			// Only active cores use this stat. Other cores keep whatever rate they had.
			if (coreData.CoreAttackMethod != CoreAttackMethods.Active)
			{
				return;
			}

			float value = owner.statSystem.FindValue(StatNames.HyperCoreCooldownReduction);
			reductionRate = value;

			if (reductionRate > 0f)
			{
				LogInfo("{0}` 하이퍼코어의 재사용 대기시간 감소 값 적용. {1}",
					NameString,
					reductionRate);
			}
		}

		/// <summary>
		/// 액티브 기어 재사용 대기시간 스텟을 적용합니다.
		/// </summary>
		public void ApplyActiveGearReductionStat(Character owner, GearNames gearName)
		{
			GearData gearData = JsonDataManager.FindGearDataClone(gearName);
			// Only active-grade gear uses this stat. Other gear keeps its current rate.
			if (gearData.Grade != Grades.Active)
			{
				return;
			}

			float value = owner.statSystem.FindValue(StatNames.ActiveGearCooldownReduction);
			reductionRate = value;

			if (reductionRate > 0f)
			{
				LogInfo("{0}` 액티브 기어의 재사용 대기시간 감소 값 적용. {1}",
					NameString,
					reductionRate);
			}
		}

		#endregion

		/// <summary>
		/// 재사용 대기시간을 감소시킵니다.
		/// </summary>
		public void ReduceDuration(float percent)
		{
			LogInfo("{0}` 재사용 대기시간 감소. 지난시간:{0} + 대기시간 감소:{1}, 전체시간:{2} ",
				NameString, elapsedTime, duration * percent, Duration);

			// The amount added is a share of the reduced Duration, not the raw duration. With
			// Duration 8 and percent 0.25, elapsed time grows by 2.
			elapsedTime += (Duration * percent);
		}

		/// <summary>
		/// 재사용 대기시간을 감소시킵니다. Fixed 값만큼 고정값
		/// </summary>
		public void ReduceFixedDuration(float fixedDuration)
		{
			LogInfo("{0}` 재사용 대기시간 감소. 지난시간:{0} + 대기시간 감소:{1}, 전체시간:{2} ",
				NameString, elapsedTime, fixedDuration, Duration);

			// Adds seconds directly to elapsed time, which shortens the time left.
			elapsedTime += fixedDuration;
		}

		/// <summary>
		/// 값을 초기화합니다.
		/// </summary>
		public void ResetValues()
		{
			// Clears only the cooldown state and elapsed time. The duration and reductions are
			// kept.
			isCooldown = false;			// 재사용 대기상태 초기화.
			elapsedTime = 0;			// 지난시간 초기화.

			LogInfo("{0}` 지난시간 초기화. 재사용 대기시간 초기화",
				NameString);
		}

		#region PORPERTY

		public bool IsCooldown
		{
			get { return isCooldown; }
		}

		private string NameString
		{
			get
			{
				if (hitmarkName != HitmarkNames.None)
				{
					return hitmarkName.ToLogString();
				}

				if (gearName != GearNames.None)
				{
					return gearName.ToLogString();
				}

				return "None";
			}
		}

		public float Duration
		{
			// 재사용 대기시간 감소치가 최종 '재사용 대기시간' 실제 값에 적용 됩니다.
			get
			{
				// The rate is a fraction clamped to 0..1, and the fixed seconds are subtracted
				// after it. Example: 10 * (1 - 0.2) - 1 = 7. The result never goes below 0.
				float resultDuration = duration * Mathf.Clamp01(1 - reductionRate) - fixedReduction;
				return Mathf.Max(resultDuration, 0);
			}
		}

		#endregion

		private void LogInfo(string format, params object[] args)
		{
			AssetManager.LogInfo(LogInfoTypes.Cooldown, format, args);
		}

		private void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Cooldown, format, args);
		}
	}
}
