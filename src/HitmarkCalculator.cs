/*
 * Computes hitmark damage from cloned hitmark data found by name. Damage is base Damage, plus
 * LevelAddDamage for each level above 1, plus GradeAddDamages summed over indices 1 to grade minus
 * 1. The Additional variants return only those increments, without base Damage. Each method
 * returns 0 for HitmarkNames.None or when no data is found.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class HitmarkCalculator
	{
		/// <summary>
		/// Example: Damage 100, LevelAddDamage 5, level 4, GradeAddDamages {0,10,20} and grade 3
		/// give 100 + 15 + 30 = 145.
		/// </summary>
		public static int CalculateDamage(HitmarkNames hitmarkName, int grade, int level)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return 0;
			}

			var hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
			if (hitmarkData != null)
			{
				int totalDamage = hitmarkData.Damage;
				int levelDamage = 0;
				if (level > 0)
				{
					levelDamage = hitmarkData.LevelAddDamage * (level - 1);
				}
				int gradeDamage = 0;
				// Index 0 is never added, and indices past the array end are skipped. Grade 3 adds
				// entries 1 and 2, while grade 1 or lower adds nothing.
				for (int i = 1; i < grade; i++)
				{
					if (hitmarkData.GradeAddDamages.Length > i)
					{
						gradeDamage += hitmarkData.GradeAddDamages[i];
					}
				}

				var value = totalDamage + gradeDamage + levelDamage;
				return value;
			}
			return 0;
		}

		public static int CalculateDamage(HitmarkNames hitmarkName, int level)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return 0;
			}

			var hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
			if (hitmarkData != null)
			{
				int totalDamage = hitmarkData.Damage;
				if (level > 0)
				{
					totalDamage += hitmarkData.LevelAddDamage * (level - 1);
				}

				return totalDamage;
			}
			return 0;
		}

		public static int CalculateAdditionalDamage(HitmarkNames hitmarkName, int grade, int level)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return 0;
			}

			var hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
			if (hitmarkData != null)
			{
				int totalDamage = 0;
				if (level > 0)
				{
					totalDamage = hitmarkData.LevelAddDamage * (level - 1);
				}
				for (int i = 1; i < grade; i++)
				{
					if (hitmarkData.GradeAddDamages.Length > i)
					{
						totalDamage += hitmarkData.GradeAddDamages[i];
					}
				}
				return totalDamage;
				}
			return 0;
		}

		public static int CalculateAdditionalDamage(HitmarkNames hitmarkName, int level)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return 0;
			}

			var hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
			if (hitmarkData != null)
			{
				// Level 0 or below falls through to the final return 0.
				if (level > 0)
				{
					var totalDamage = hitmarkData.LevelAddDamage * (level - 1);
					return totalDamage;
				}
				}
			return 0;
		}
	}
}
