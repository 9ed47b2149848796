/*
 * Swaps one image between an on sprite and an off sprite, using the image on its own object when
 * none is assigned.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIImageSwitch
	/// </summary>
	public class UIImageSwitch : XBehaviour
	{
		public UCBaseImage Image;
		public Sprite OnSpirte;
		public Sprite OffSprite;

		protected override void OnInit()
		{
			base.OnInit();

			if (Image == null)
			{
				Image = GetComponent<UCBaseImage>();
			}
		}

		public void Switch(bool enabled)
		{
			if (Image != null)
			{
				if (enabled)
				{
					Image.SetSprite(OnSpirte);
				}
				else
				{
					Image.SetSprite(OffSprite);
				}
			}
		}
	}
}
