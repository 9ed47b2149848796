// Plain stand-in for Unity's legacy UI Text (UnityEngine.UI): holds its string, font and font size.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private string m_Text = "";
		private Font m_Font;
		private int m_FontSize = 14;

		/// <summary>
		/// Setting null stores "".
		/// </summary>
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}
	}
}
