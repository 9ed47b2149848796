/*
 * Extends the price display with an IsSelected flag that follows the Select and Deselect animation
 * triggers and is cleared on init.
 */
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// Prefab: UIPriceButton.prefab
	/// </summary>
	public class UIPriceButton : UIPrice
	{
		// 선택됨
		public bool IsSelected = false;

		// 추가 버튼 너비
		private const float kAdditionalButtonWidth = 50.0f;


		protected override void OnInit()
		{
			base.OnInit();

			IsSelected = false;
		}

		public override void AnimationSelect()
		{
			base.AnimationSelect();

			IsSelected = true;
		}

		public override void AnimationDeselect()
		{
			base.AnimationDeselect();

			IsSelected = false;
		}

		/// <summary>
		/// Widens the button to fit the text, the icon and 50 units of padding, keeping its height.
		/// For example, a 120-wide text and a 40-wide icon give a width of 210.
		/// </summary>
		private void RefreshSizeDelta()
		{
			float width = PriceText.rectTransform.sizeDelta.x;
			float iconWidth = CurrencyIconImage.rectTransform.sizeDelta.x;
			float newWidth = width + iconWidth + kAdditionalButtonWidth;

			rectTransform.sizeDelta = new Vector2(newWidth, rectTransform.sizeDelta.y);
		}
	}
}
