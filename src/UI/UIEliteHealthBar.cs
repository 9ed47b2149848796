/*
 * A progress bar with an icon whose sprite is loaded by putting the lowercased skill name into an
 * icon name format.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObmeRix.Data.Game;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIEliteHealthBar
	/// </summary>
	public class UIEliteHealthBar : UIProgressBar
	{
		public UCBaseImage Icon;
		const string kEliteSkillIcon = "abnormal_state_icon_{0}";

		public void SetEliteSkill(string skillName)
		{
			if (Icon != null)
			{
				Icon.LoadAndSetSprite(kEliteSkillIcon, skillName.ToLower());
			}
		}
	}
}
