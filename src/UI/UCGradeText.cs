/*
 * Shows a grade's localized name tinted in that grade's color, and refreshes the text, then the
 * font, after Setup stores the grade.
 */
namespace ObmeRix.UI
{
	public class UCGradeText : UCBaseText
	{
		public Grades GradeName;

		public void Setup(Grades gradeName)
		{
			GradeName = gradeName;
			RefreshText();
			RefreshFont();
		}

		public override void RefreshText()
		{
			SetText(StringGetter.GetGradeName(GradeName));
			SetColor(GradeName.ToColor());
		}
	}
}
