/*
 * Fills the description panel for one core with grade-tinted backgrounds and inlines, the coloured
 * level text, the grade text and four core text fields. Setup(coreName) reads the grade and level
 * from GameApp.data.core. The three-argument Setup does the drawing and accepts any grade and
 * level directly. The name, subtitle, description and value texts are each optional and are
 * updated by setting their fields and then calling Refresh on them.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	public class UCCoreItemDesc : XBehaviour
	{
		public Animator   Animator;
		public Transform  Rect;
		public Image      Background;
		public Image      NameBackground;
		public Image[]    Inlines;
		public UCBaseText LevelText;
		public UCGradeText GradeText;
		public UCCoreText NameText;
		public UCCoreText SubtitleText;
		public UCCoreText DescText;
		public UCCoreText ValueText;

		public void Setup(CoreNames coreName)
		{
            // This assumes GameApp.data is set. For a core that isn't found, nothing is redrawn
            // and the panel keeps showing the previous core.
            XCore coreInven = GameApp.data.core.Find(coreName);
            if(coreInven != null)
            {
                this.Setup(coreName, coreInven.Grade.IntToEnum32<Grades>(), coreInven.Level);
            }
        }

		public void Setup(CoreNames coreName, Grades gradeName, int level)
		{
            // The loaded data is used only by the subtitle; the other text fields take the enum
            // directly.
            var coreData  = JsonDataManager.FindCoreDataClone(coreName);

            this.Background.color     = gradeName.ToColor();
            this.NameBackground.color = gradeName.ToColor(0.3f);

            for (int i = 0; i < Inlines.Length; i++)
            {
                SpriteEx.SetGradeInline(Inlines[i], gradeName);
            }

            // 레벨 텍스트
            string LevelFormat = JsonDataManager.FindStringClone("LevelColorFormat");
            // A null or empty format leaves the previous level text in place instead of writing a
            // blank label.
            if (!string.IsNullOrEmpty(LevelFormat))
            {
				this.LevelText.SetText(string.Format(LevelFormat, level));
			}

            this.GradeText.Setup(gradeName);

			this.RefreshNameText(coreName);
			this.RefreshSubtitleText(coreData);
			this.RefreshDescText(coreName);
			this.RefreshValueText(coreName, gradeName);
		}

		private void RefreshNameText(CoreNames coreName)
		{
			if (this.NameText != null)
			{
				this.NameText.CoreName = coreName;
				this.NameText.Refresh();
			}
		}

		private void RefreshSubtitleText(CoreData coreData)
		{
			if (this.SubtitleText != null)
			{
                // The subtitle takes its name from the loaded data, not from the parameter,
                // together with the attack method.
                this.SubtitleText.CoreName = coreData.Name;
                this.SubtitleText.CoreAttackMethod = coreData.CoreAttackMethod;
                this.SubtitleText.Refresh();
			}
		}

		private void RefreshDescText(CoreNames coreName)
		{
			if (this.DescText != null)
			{
				this.DescText.CoreName = coreName;
				this.DescText.Refresh();
			}
		}

		private void RefreshValueText(CoreNames coreName, Grades gradeName)
		{
			if (this.ValueText != null)
			{
                this.ValueText.CoreName = coreName;
                // The value text is the only text that also needs the grade.
                this.ValueText.Grade = gradeName;
				this.ValueText.Refresh();
			}
		}
	}
}
