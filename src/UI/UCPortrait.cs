/*
 * Shows a character portrait: an icon sprite, a localized speaker name and an optional frame tint.
 * On start and on every enable it sets itself up for either the player's current character or the
 * inspector's CharacterName, as UsePlayerCharacterName chooses. Both Setup overloads pass one name
 * string through the same three steps: sprite, name key and frame color. Each target image or text
 * is optional.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCPortrait : XBehaviour
	{
		public bool UsePlayerCharacterName;
		public bool UseFrameColor;
		public CharacterNames CharacterName;
		public string CharacterNameString;

		[Space]
		public UCBaseImage Icon;
		public UCBaseImage Frame;
		public UCBaseText NameText;

		private const string kPortraitNameFormat = "portrait_{0}";

		protected override void OnStart()
		{
			base.OnStart();

			if (UsePlayerCharacterName)
			{
				Setup(GameApp.data.character.CurrentCharacterName);
			}
			else
			{
				Setup(CharacterName);
			}
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			if (UsePlayerCharacterName)
			{
				Setup(GameApp.data.character.CurrentCharacterName);
			}
			else
			{
				Setup(CharacterName);
			}
		}

		public void Setup(CharacterNames characterName)
		{
			// A None name changes nothing, so the icon, text and frame keep whatever they showed
			// before. The string overload does the same for a null or empty name.
			if (characterName != CharacterNames.None)
			{
				SetIcon(characterName.ToString());
				SetText(characterName.ToString());

				if (UseFrameColor)
				{
					ColorNames frameColor = GetFrameColor(characterName.ToString());
					SetFrameColor(frameColor);
				}
				else
				{
					SetFrameColor(Color.white);
				}
			}
		}

		public void Setup(string characterName)
		{
			if (!string.IsNullOrEmpty(characterName))
			{
				SetIcon(characterName);
				SetText(characterName);

				if (UseFrameColor)
				{
					ColorNames frameColor = GetFrameColor(characterName.ToString());
					SetFrameColor(frameColor);
				}
				else
				{
					SetFrameColor(Color.white);
				}
			}
		}

		protected void SetIcon(string characterName)
		{
			if (Icon != null)
			{
				// The sprite name is the format filled with the lowercased name, so a name Abc
				// loads portrait_abc.
				var spriteName = string.Format(kPortraitNameFormat, characterName.ToString().ToLower());
				Icon.SetSprite(ResourceManager.LoadSprite(spriteName));
			}
		}

		protected ColorNames GetFrameColor(string characterName)
		{
			// Matching is exact and case-sensitive on the name text. Any other name yields None,
			// which SetFrameColor ignores, so the frame keeps its previous color.
			switch (characterName)
			{
				case "Kill": return ColorNames.PortraitKill;
				case "Darcy": return ColorNames.PortraitDarcy;
				case "Jenny": return ColorNames.PortraitJenny;
				case "Jett": return ColorNames.PortraitJett;
				case "Drone": return ColorNames.PortraitDrone;
				case "Armstrong": return ColorNames.PortraitArmstrong;
				case "Doctor": return ColorNames.PortraitDoctor;
				case "Hank": return ColorNames.PortraitHank;
				case "Haley": return ColorNames.PortraitHaley;
				case "Honk": return ColorNames.PortraitHonk;
				case "Sophia": return ColorNames.PortraitSophia;
				case "Jack": return ColorNames.PortraitJack;
				case "Rio": return ColorNames.PortraitRio;
				case "Angela": return ColorNames.PortraitAngela;
				case "Django": return ColorNames.PortraitDjango;

				case "EO": return ColorNames.PortraitEO;
				case "UncleMax": return ColorNames.PortraitUncleMax;
			}

			return ColorNames.None;
		}

		protected void SetFrameColor(ColorNames colorName)
		{
			if (colorName != ColorNames.None)
			{
				// If the color table has no entry for the name, the frame also keeps its current
				// color.
				ColorData colorData = JsonDataManager.FindColorDataClone(colorName);
				if (colorData != null)
				{
					SetFrameColor(colorData.Color);
				}
			}
		}

		protected void SetFrameColor(Color color)
		{
			if (Frame != null)
			{
				Frame.SetColor(color);
			}
		}

		protected void SetText(string characterName)
		{
			if (NameText != null)
			{
				// The name is resolved through the string key Speaker_Name_ followed by the
				// character name.
				NameText.SetTextByStringKey(string.Format("Speaker_Name_{0}", characterName.ToString()));
			}
		}
	}
}
