/*
 * Computes buff stat values from a cloned buff record found by buff name. Each value is built the
 * same way: the base value, plus the per-level step for each level above 1, and in the grade
 * overloads also the per-grade step times grade. Each method returns 0 or null for BuffNames.None
 * and skips slots whose stat is None. The array and string overloads produce one entry per Stats
 * slot. The string overloads also multiply Percent-form stats by 100 before formatting.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class BuffCalculator
	{
		/// <summary>
		/// Returns the value of the first slot whose stat matches, or 0 if none matches. With
		/// default 10, level step 2 and level 3 this gives 10 + 2*2 = 14. Level 0 or 1 adds
		/// nothing. The level term is skipped when LevelValues is shorter than the slot index.
		/// </summary>
		public static float CalculateStatValueInBuff(BuffNames buffName, StatNames statName, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				float value = 0;
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}

					if (buffData.Stats[i] == statName)
					{
						value = buffData.DefaultValues[i];
						if (level > 0 && buffData.LevelValues.Length > i)
						{
							value += buffData.LevelValues[i] * (level - 1);
						}

						return value;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Unlike the overload above, the loop does not stop at a match, so if a stat appears in
		/// several slots the last one wins. Grade adds GradeValues times grade: default 10, level 3
		/// with step 2, and grade 2 with step 1 give 10 + 4 + 2 = 16. LevelValues and GradeValues
		/// are indexed without a length check, so they must be at least as long as Stats.
		/// </summary>
		public static float CalculateStatValueInBuff(BuffNames buffName, StatNames statName, int grade, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				float value = 0;
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}

					if (buffData.Stats[i] == statName)
					{
						value = buffData.DefaultValues[i];
						if (level > 0)
						{
							value += buffData.LevelValues[i] * (level - 1);
						}
						if (grade > 0)
						{
							value += (buffData.GradeValues[i] * grade);
						}
					}
				}

				return value;
			}

			return 0;
		}

		public static float[] CalculateStatValuesInBuff(BuffNames buffName, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				// Sized to Stats. Slots whose stat is None, or that lie beyond DefaultValues, stay
				// 0.
				float[] values = new float[buffData.Stats.Length];
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}

					if (buffData.DefaultValues.Length > i)
					{
						values[i] = buffData.DefaultValues[i];
						if (level > 0)
						{
							values[i] += buffData.LevelValues[i] * (level - 1);
						}
					}
				}

				return values;
			}

			return null;
		}

		/// <summary>
		/// Same per-slot formula as the single-stat grade overload. It has no DefaultValues length
		/// check, so all three value arrays must cover every non-None slot.
		/// </summary>
		public static float[] CalculateStatValuesInBuff(BuffNames buffName, int grade, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				float[] values = new float[buffData.Stats.Length];
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}
					values[i] = buffData.DefaultValues[i];
					if (level > 0)
					{
						values[i] += buffData.LevelValues[i] * (level - 1);
					}
					if (grade > 0)
					{
						values[i] += (buffData.GradeValues[i] * grade);
					}
				}

				return values;
			}

			return null;
		}

		/// <summary>
		/// Entries for None stats, or past the end of DefaultValues, stay null.
		/// </summary>
		public static string[] CalculateValuesString(BuffNames buffName, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				string[] values = new string[buffData.Stats.Length];
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}

					if (buffData.DefaultValues.Length > i)
					{
						float value = buffData.DefaultValues[i];
						if (level > 0)
						{
							value += buffData.LevelValues[i] * (level - 1);
						}
						var statData = JsonDataManager.FindStatDataClone(buffData.Stats[i]);
						if (statData != null)
						{
							if (statData.Form == StatForm.Percent)
							{
								// 그게 아니라면 value 값을 x100 하여야 함.
								// ex) (기본값)0.05 -> (결과값)5
								value *= 100;
							}
						}
						// float.ToString formats with the current culture.
						values[i] = value.ToString();
					}
				}

				return values;
			}

			return null;
		}

		/// <summary>
		/// Here the string is assigned only when StatData is found, so a stat without data leaves
		/// its entry null.
		/// </summary>
		public static string[] CalculateValuesString(BuffNames buffName, int grade, int level)
		{
			if (buffName != BuffNames.None)
			{
				var buffData = JsonDataManager.FindBuffDataClone(buffName);
				string[] values = new string[buffData.Stats.Length];
				for (int i = 0; i < buffData.Stats.Length; i++)
				{
					if (buffData.Stats[i] == StatNames.None)
					{
						continue;
					}

					float value = buffData.DefaultValues[i];
					if (level > 0)
					{
						value += buffData.LevelValues[i] * (level - 1);
					}
					if (grade > 0)
					{
						value += (buffData.GradeValues[i] * grade);
					}
					var statData = JsonDataManager.FindStatDataClone(buffData.Stats[i]);
					if (statData != null)
					{
						if (statData.Form == StatForm.Percent)
						{
							// 그게 아니라면 value 값을 x100 하여야 함.
							// ex) (기본값)0.05 -> (결과값)5
							value *= 100;
						}
						values[i] = value.ToPriceString();
					}
				}

				return values;
			}

			return null;
		}
	}
}
