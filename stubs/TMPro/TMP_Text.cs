// Plain stand-in for TextMesh Pro's TMP_Text, TextMeshProUGUI and TMP_FontAsset (TMPro): a text graphic
// holding its string, font asset and font size. Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject
	{
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		private string m_Text = "";
		private TMP_FontAsset m_FontAsset;
		private float m_FontSize = 36f;

		/// <summary>
		/// Setting null stores "".
		/// </summary>
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public TMP_FontAsset font
		{
			get { return m_FontAsset; }
			set { m_FontAsset = value; }
		}

		public float fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
