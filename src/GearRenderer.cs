/*
 * Puts one gear icon on a set of sprite renderers. If none are assigned, OnInit collects every
 * SpriteRenderer in the children. SetSprite loads gear_icon_ plus the lower-case gear name and
 * leaves the sprites unchanged when that sprite is not found.
 */
using UnityEngine;

namespace ObmeRix
{
	public class GearRenderer : XBehaviour
	{
		public SpriteRenderer[] Renderers;
		public Color GradeColor;

		protected override void OnInit()
		{
			base.OnInit();

			if (Renderers == null || Renderers.Length == 0)
			{
				Renderers = GetComponentsInChildren<SpriteRenderer>();
			}
		}

		public void SetSprite(GearNames gearName)
		{
			Sprite sprite = ResourceManager.LoadSprite($"gear_icon_{gearName.ToString().ToLower()}");
			if (sprite == null)
			{
				return;
			}

			if (Renderers != null)
			{
				for (int i = 0; i < Renderers.Length; i++)
				{
					Renderers[i].sprite = sprite;
				}
			}
		}
	}
}
