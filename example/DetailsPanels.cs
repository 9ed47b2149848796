// The host's part for the details panels that Unity keeps as prefabs, which the game spawns by name over what the player
// stands at. They are put together here from the game's own UI components with the fields their inspector would hold.
// No art: images have no sprite, texts no font.
// - UIGearDetails (ResourceManager.SpawnGearDetails), over a gear, e.g. one of a multishop gear box: the follower of its
//   point, the background, outline, inlines and name background images recoloured by grade, the input icon shown for
//   active gears, and the level, grade, name, description and story texts;
// - UIWeaponDetails (ResourceManager.SpawnWeaponDetails), over an armory locker: the follower of its point, the
//   background and the weapon's details text with the background sized to it.
// Register() is called from Hud.Register.
using ObmeRix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static class DetailsPanels
	{
		private const string FOLDER = "Prefabs/";

		public static void Register()
		{
			RegisterGearDetails();
			RegisterWeaponDetails();
		}

		private static void RegisterGearDetails()
		{
			GameObject root = CreateUI("UIGearDetails", null);
			root.SetActive(false);
			UIGearDetails details = root.AddComponent<UIGearDetails>();
			details.FollowObject = root.AddComponent<UIFollowObject>();
			details.Background = CreateImage(root.transform, "Background");
			details.Outline = CreateImage(root.transform, "Outline");
			details.Inlines = new UCBaseImage[] { CreateImage(root.transform, "Inline") };
			details.NameBackgrounds = new UCBaseImage[] { CreateImage(root.transform, "NameBackground") };
			GameObject iconObject = CreateUI("InputIcon", root.transform);
			details.InputIcon = iconObject.AddComponent<UIInputIcon>();
			details.InputIcon.Image = iconObject.GetComponent<Image>();
			details.InputIcon.CommandName = CommandNames.ActiveGear;
			details.InputIcon.CommandNameString = CommandNames.ActiveGear.ToString();
			details.GearLevelText = CreateText<UCBaseText>(root.transform, "Level");
			details.GearGradeText = CreateText<UCGradeText>(root.transform, "Grade");
			details.GearNameText = CreateGearText(root.transform, "Name", UCGearText.Types.Name);
			details.GearDescText = CreateGearText(root.transform, "Desc", UCGearText.Types.Desc);
			details.GearStoryText = CreateGearText(root.transform, "Story", UCGearText.Types.Story);
			Resources.Register(FOLDER + root.name, root);
			root.SetActive(true);
		}

		private static void RegisterWeaponDetails()
		{
			GameObject root = CreateUI("UIWeaponDetails", null);
			root.SetActive(false);
			UIWeaponDetails details = root.AddComponent<UIWeaponDetails>();
			details.FollowObject = root.AddComponent<UIFollowObject>();
			details.Background = CreateImage(root.transform, "Background");
			details.WeaponDetailsText = CreateText<UCBaseText>(root.transform, "Details");
			details.TextBackground = CreateUI("TextBackground", root.transform).AddComponent<UITextBackground>();
			details.TextBackground.Text = details.WeaponDetailsText;
			details.TextBackground.Background = details.Background;
			Resources.Register(FOLDER + root.name, root);
			root.SetActive(true);
		}

		private static GameObject CreateUI(string name, Transform parent)
		{
			GameObject child = new GameObject(name);
			if (parent != null)
			{
				child.transform.SetParent(parent, false);
			}
			child.AddComponent<RectTransform>();
			return child;
		}

		private static T CreateText<T>(Transform parent, string name) where T : UCBaseText
		{
			GameObject textObject = CreateUI(name, parent);
			T text = textObject.AddComponent<T>();
			text.TextPro = textObject.AddComponent<TextMeshProUGUI>();
			return text;
		}

		private static UCGearText CreateGearText(Transform parent, string name, UCGearText.Types type)
		{
			UCGearText text = CreateText<UCGearText>(parent, name);
			text.Type = type;
			return text;
		}

		private static UCBaseImage CreateImage(Transform parent, string name)
		{
			GameObject imageObject = CreateUI(name, parent);
			UCBaseImage image = imageObject.AddComponent<UCBaseImage>();
			image.Image = imageObject.GetComponent<Image>();
			return image;
		}
	}
}
