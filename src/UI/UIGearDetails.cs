/*
 * Pooled gear tooltip that colours its background, outline and inlines by grade and shows the
 * input icon only for Active grade gear. It then fills the name, grade, level, description and
 * story texts from the player's owned level of the gear.
 */
using Lean.Pool;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIGearDetails : XBehaviour, IPoolable
	{
		public UIFollowObject FollowObject;

		public UCBaseImage Background;
		public UCBaseImage Outline;
		public UCBaseImage[] Inlines;
		public UCBaseImage[] NameBackgrounds;

		public UIInputIcon InputIcon;

		public UCBaseText GearLevelText;
		public UCGradeText GearGradeText;
		public UCGearText GearNameText;
		public UCGearText GearDescText;
		public UCGearText GearStoryText;

		public void Setup(GearNames gearName, Grades grade)
		{
			// 등급에 따른 UI의 색 변화
			Background.SetGradeBackground(grade);
			InputIcon.SetActive(grade == Grades.Active);
			Outline.SetGradeOutline(grade);
			for (int i = 0; i < Inlines.Length; i++)
			{
				Inlines[i].SetGradeInline(grade);
			}

			if (GameApp.data != null)
			{
				if (GameApp.data.gear.ContainsKey(gearName))
				{
					XGear gear = GameApp.data.gear.Find(gearName);
					this.SetupText(gearName, grade, gear.Level);
					return;
				}
			}

			// Falls back to level 0 when there is no game data or the gear is not owned; SetupText
			// shows level 0 as level 1.
			this.SetupText(gearName, grade, 0);
		}

		private void SetupText(GearNames gearName, Grades grade, int level)
		{
			GearNameText.Setup(gearName);
			GearGradeText.Setup(grade);


			// Below the max level the description previews the next level. For example, owned
			// level 2 of a gear with max 5 shows the level-next text, the description for level 3
			// and the story for level 2. At max, both texts use the owned level.
			if (level < 1)
			{
				GearLevelText.SetText(StringGetter.GetColorLevel(1));
				GearDescText.Selected = true;
				GearDescText.Setup(gearName, 1);
				GearStoryText.Setup(gearName, 1);
			}
			else
			{
				if (JsonDataManager.FindGearDataClone(gearName).MaxLevel > level)
				{
					GearLevelText.SetText(StringGetter.GetLevelNext(level));
					GearDescText.Selected = true;
					GearDescText.Setup(gearName, level + 1);
					GearStoryText.Setup(gearName, level);
				}
				else
				{
					GearLevelText.SetText(StringGetter.GetLevelMax());
					GearDescText.Selected = true;
					GearDescText.Setup(gearName, level);
					GearStoryText.Setup(gearName, level);
				}
			}
		}

		#region IPoolable

		public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
		}

		public void Despawn()
		{
			// Returns the object to the pool through ResourceManager rather than destroying it.
			ResourceManager.Despawn(gameObject);
		}

		#endregion
	}
}
