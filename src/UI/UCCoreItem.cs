/*
 * Displays one core as a pooled list entry, with its icon, grade frame, grade inlines, level
 * outline colour and level text. Setup(index, coreName) reads the current weapon, grade and level
 * from GameApp.data, falling back to Chainsaw, Normal and 1, and then the full Setup applies them
 * to whichever image and text references are assigned. Refresh re-runs that lookup from the stored
 * CoreName each time the object is enabled. Select and Deselect switch the focus image and inlines
 * on or off and swap the level text between the "LevelColorFormat" and "LevelFormat" strings.
 */
using Lean.Pool;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	public class UCCoreItem : XBehaviour, IPoolable
	{
        public int        Index;
        /// <summary>
        /// The core being shown, written only by the full Setup. Refresh reads it on enable, and
        /// the scroll view matches items by its int value; None makes the short Setup return early.
        /// </summary>
        public CoreNames    CoreName;

        public Image      Focus;
		public Image      Icon;
		public Image      Frame;
        /// <summary>
        /// Their sprites are set from the grade in Setup, and Select and Deselect toggle them, so
        /// they are visible only on the selected item.
        /// </summary>
        public Image[]   GradeInlines;

		public Image      LevelOutline;
		public UCBaseText LevelText;

		/// <summary>
		/// The scroll view copies this transform's position to the description panel when this item
		/// becomes selected.
		/// </summary>
		public Transform  DescPoint;

        /// <summary>
        /// Keeps the last level passed to Setup, so Select and Deselect can reformat the level text
        /// without reading game data again.
        /// </summary>
        public int           Level;

        #region Main

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            // Redrawing on every enable lets a reused pooled item pick up a grade or level that
            // changed while it was hidden.
            this.Refresh();
        }

        #endregion Main

        #region IPoolable

        public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
		}

		#endregion IPoolable

		public void Setup(int index, CoreNames coreName)
		{
			// None marks an empty slot: nothing is looked up and the current visuals are left as
			// they are.
			if (coreName == CoreNames.None)
			{
				return;
			}

            // These defaults are used when GameApp.data is null or holds no entry for this core,
            // so an unowned core is drawn as Normal grade at level 1.
            WeaponNames weapon = WeaponNames.Chainsaw;
			Grades grade = Grades.Normal;
            int     level = 1;

			if (GameApp.data != null)
			{
				weapon = GameApp.data.weapon.CurrentWeaponName;
				if (GameApp.data.core.ContainsKey(coreName))
				{
					XCore core = GameApp.data.core.Find(coreName);
					// The stored grade is an int and is converted to Grades through IntToEnum32.
					grade = core.Grade.IntToEnum32<Grades>();
					level = core.Level;
				}
			}

			this.Setup(index, weapon, coreName, grade, level);
        }

        /// <summary>
        /// Each visual reference is optional and skipped when unassigned, so a prefab variant can
        /// omit parts such as the frame or the level text.
        /// </summary>
        public void Setup(int index, WeaponNames weaponName, CoreNames coreName, Grades gradeName, int level)
		{
			this.CoreName = coreName;
			this.Level    = level;

            if (this.Icon != null)
			{
				SpriteEx.SetCoreIcon(this.Icon, weaponName, coreName);
			}

			if (this.Frame != null)
			{
                SpriteEx.SetGradeIconFrame(this.Frame, gradeName);
			}

            if (GradeInlines != null)
			{
				for (int i = 0; i < GradeInlines.Length; i++)
				{
                    SpriteEx.SetGradeInline(this.GradeInlines[i], gradeName);
				}
			}

            if (this.LevelOutline != null)
			{
                this.LevelOutline.color = gradeName.ToColor();
            }

            // 레벨 텍스트
            if (this.LevelText != null)
			{
                string LEVEL_FORMAT = JsonDataManager.FindStringClone("LevelFormat");
                // Level is passed as argument {0} of the looked-up format string.
                this.LevelText.SetText(string.Format(LEVEL_FORMAT, this.Level));
            }
        }

        /// <summary>
        /// Only clears CoreName, so the next Refresh returns early; the sprites and text already
        /// drawn are not reset.
        /// </summary>
        public void Initialze()
        {
            this.CoreName = CoreNames.None;
        }

        public void Refresh()
        {
            this.Setup(this.Index, this.CoreName);
        }

        public void Select()
        {
            // Select and Deselect mirror each other, and OnMove in the scroll view calls exactly
            // one of them on every item each time the selection moves.
            if (this.Focus != null)
            {
                this.Focus.enabled = true;
            }
            if (GradeInlines != null)
            {
                for (int i = 0; i < GradeInlines.Length; i++)
                {
                    this.GradeInlines[i].enabled = true;
                }
            }

            if (this.LevelText != null)
            {
                string LEVEL_COLOR_FORMAT = JsonDataManager.FindStringClone("LevelColorFormat");

                this.LevelText.SetText(string.Format(LEVEL_COLOR_FORMAT, this.Level));
            }
        }

        public void Deselect()
        {
            if (this.Focus != null)
            {
                this.Focus.enabled = false;
            }
            if (GradeInlines != null)
            {
                for (int i = 0; i < GradeInlines.Length; i++)
                {
                    this.GradeInlines[i].enabled = false;
                }
            }

            if (this.LevelText != null)
            {
                // 레벨 텍스트
                string LEVEL_FORMAT = JsonDataManager.FindStringClone("LevelFormat");
                this.LevelText.SetText(string.Format(LEVEL_FORMAT, this.Level));
            }
        }
	}
}
