/*
 * Pooled gear slot that shows one gear's icon, grade border images and level. Setup loads the
 * gear's grade from the JSON data and its level from the save, falling back to level 1 when the
 * gear is not owned or no save data exists. Select and Deselect turn the grade borders on and off
 * as the highlight.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCGearItem : XBehaviour, Lean.Pool.IPoolable
    {
        public int Index;
        public GearNames GearName;
        public Image Icon;
        public Image[] GradeInlines;
        public UCBaseText LevelText;

		protected override void OnStart()
		{
			base.OnStart();
		}

		public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        public void Setup(int index, GearNames gearName)
        {
            // None leaves the previous gear name and visuals untouched, which matters when a
            // pooled slot is reused.
            if (gearName == GearNames.None)
            {
                return;
            }

            GearName = gearName;

            GearOption option = JsonDataManager.FindGearDataClone(gearName);
            Grades grade = option.Grade;

            int gearLevel = 1;
            // Owned gear shows its saved level; any other case keeps level 1.
            if (GameApp.data != null && GameApp.data.gear.ContainsKey(gearName))
            {
                gearLevel = GameApp.data.gear.Find(gearName).Level;
            }

            // Icon
            if (Icon != null)
            {
                Icon.SetGearIcon(gearName);
            }

            // Grade Inline
            if (GradeInlines != null)
            {
                for (int i = 0; i < GradeInlines.Length; i++)
                {
                    GradeInlines[i].SetGradeInline(grade);
                }
            }

            // Level
            if (LevelText != null)
            {
                // The localized format receives the level as {0}.
                string format = JsonDataManager.FindStringClone("LevelFormat");
                LevelText.SetText(string.Format(format, gearLevel));
            }
        }

        public void Select()
        {
            if (GradeInlines != null)
            {
                for (int i = 0; i < GradeInlines.Length; i++)
                {
                    // The grade border images double as the selection highlight.
                    GradeInlines[i].enabled = true;
                }
            }
        }

        public void Deselect()
        {
            if (GradeInlines != null)
            {
                for (int i = 0; i < GradeInlines.Length; i++)
                {
                    GradeInlines[i].enabled = false;
                }
            }
        }
    }
}
