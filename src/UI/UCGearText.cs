/*
 * Renders one text facet of a gear, chosen by Type, from a stored gear name and level. Setup
 * stores them and then refreshes the text and the font. The one-argument overload keeps whatever
 * level was stored before, which is 0 until a level is given.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCGearText : UCBaseText
	{
		public enum Types
		{
			None,
			Name,
			Desc,
			Story,
			RiskDesc1,
			RiskDesc2,
		}

		public Types Type;
		private GearNames m_gearName;
		private int m_level;
		public bool Selected;

		public void Setup(GearNames gearName)
		{
			m_gearName = gearName;
			RefreshText();
			RefreshFont();
		}

		public void Setup(GearNames gearName, int level)
		{
			m_gearName = gearName;
			m_level = level;
			RefreshText();
			RefreshFont();
		}

		public override void RefreshText()
		{
			// With no gear set, the method returns before touching the text, so the previous
			// content stays.
			if (m_gearName == GearNames.None)
			{
				return;
			}

			string resultString = null;

			switch (Type)
			{
				case Types.Name:
					resultString = StringGetter.GetGearName(m_gearName);
					break;

				case Types.Desc:
					if (Selected == false)
					{
						float[] values = GearEx.GetValuesForString(m_gearName, m_level, false);
						resultString = StringGetter.GetGearDesc(m_gearName, values);
					}
					else
					{
						float[] values = GearEx.GetValuesForString(m_gearName, m_level, true);
						resultString = StringGetter.GetSelectedGearDesc(m_gearName, values);
					}
					break;

				case Types.Story:
					resultString = StringGetter.GetGearStory(m_gearName);
					break;

				// The risk description comes back as an array. RiskDesc1 takes element 0 and
				// RiskDesc2 takes element 1, and a missing element leaves the result null.
				case Types.RiskDesc1:
					{
						float[] values = GearEx.GetValuesForString(m_gearName, m_level, false);
						string[] riskDesc = StringGetter.GetRiskGearDesc(m_gearName, values);
						if (riskDesc != null && riskDesc.Length > 0)
						{
							resultString = riskDesc[0];
						}
					}
					break;

				case Types.RiskDesc2:
					{
						float[] values = GearEx.GetValuesForString(m_gearName, m_level, false);
						string[] riskDesc = StringGetter.GetRiskGearDesc(m_gearName, values);
						if (riskDesc != null && riskDesc.Length > 1)
						{
							resultString = riskDesc[1];
						}
					}
					break;
			}

			// Null or empty results, including those from Type None, reset the text.
			if (string.IsNullOrEmpty(resultString) == false)
			{
				SetText(resultString);
			}
			else
			{
				ResetText();
			}
		}
	}
}
