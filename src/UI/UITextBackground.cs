/*
 * Sizes a dialogue background to its text plus padding. ResizeBackground collapses the background
 * first, then sets it from the text's size delta on the next frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	/// <summary>
	/// UITextBackground
	///
	/// 대사창 배경 이미지 드로잉 오브젝트
	/// </summary>
	public class UITextBackground : XBehaviour
	{
		public UCBaseText	Text;
		public UCBaseImage	Background;

		public float AddWidth;
		public float AddHeight;

		public void ResizeBackground()
		{
			ResetBackgroundSize();

			CoroutineNextFrame(SetBackgroundSize);
		}

		public void SetBackgroundSize()
		{
			if (Background != null && Text != null)
			{
				float width		= Text.TextSizeDelta.x + AddWidth;
				float height	= Text.TextSizeDelta.y + AddHeight;

				Background.SetSize(new Vector2(width, height));
			}
		}

		public void ResetBackgroundSize()
		{
			if (Background != null)
			{
				Background.SetSize(Vector2.zero);
			}
		}

		public void SetBackgroundSize(float stringLength)
		{
			if (Background != null && Text != null)
			{
				// Width is estimated as characters times font size, so 10 characters at size 20
				// with padding 30 gives 230.
				float width = stringLength * Text.FontSize + AddWidth;
				float height = Text.TextSizeDelta.y + AddHeight;

				Background.SetSize(new Vector2(width, height));
			}
		}
	}
}
