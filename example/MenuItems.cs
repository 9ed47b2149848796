// The host's part for the menu's core and gear lists (more of Menus): the item prefabs the lists spawn by name, and the
// detail panels of the menu that show the selected item, put together from the game's own components with the fields
// their inspector would hold. No art: images have no sprite and texts no font.
// - UCCoreItem (UCCoreItemScrollView.Add): focus, icon, grade frame and level, the item itself the panel's point;
// - UCGearItem (UCGearItemScrollView.Add): icon, grade inline and level;
// - UCCoreItemDesc: grade colours, level, grade, name, subtitle, description and value;
// - UCGearItemDesc: the normal layout (grade colours, level, grade, name, description, story) and the risk layout
//   (level, grade, name, the two risk descriptions, story).
// RegisterItems() is called from Hud.Register; the panels are built by CreateMenu.
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class Menus
	{
		public static void RegisterItems()
		{
			GameObject holder = new GameObject("MenuItems");
			holder.SetActive(false);
			UCCoreItem coreItem = CreateCoreItem(holder, "UCCoreItem");
			coreItem.GradeInlines = new Image[] { CreateImage(coreItem.gameObject, "GradeInline").Image };
			coreItem.LevelOutline = CreateImage(coreItem.gameObject, "LevelOutline").Image;
			UCGearItem gearItem = CreateChild(holder, "UCGearItem").AddComponent<UCGearItem>();
			gearItem.Icon = CreateImage(gearItem.gameObject, "Icon").Image;
			gearItem.GradeInlines = new Image[] { CreateImage(gearItem.gameObject, "GradeInline").Image };
			gearItem.LevelText = CreateText<UCBaseText>(gearItem.gameObject, "Level");
			foreach (Transform item in new Transform[] { coreItem.transform, gearItem.transform })
			{
				item.gameObject.SetActive(false);
				item.SetParent(null, false);
				Resources.Register("Prefabs/" + item.name, item.gameObject);
				item.gameObject.SetActive(true);
			}
			Object.Destroy(holder);
		}

		private static UCCoreItemDesc CreateCoreItemDesc(GameObject parent)
		{
			UCCoreItemDesc desc = CreateChild(parent, "CoreItemDesc").AddComponent<UCCoreItemDesc>();
			desc.Rect = desc.transform;
			desc.Background = CreateImage(desc.gameObject, "Background").Image;
			desc.NameBackground = CreateImage(desc.gameObject, "NameBackground").Image;
			desc.Inlines = new Image[] { CreateImage(desc.gameObject, "Inline").Image };
			desc.LevelText = CreateText<UCBaseText>(desc.gameObject, "Level");
			desc.GradeText = CreateText<UCGradeText>(desc.gameObject, "Grade");
			desc.NameText = CreateCoreText(desc.gameObject, UCCoreText.Types.Name);
			desc.SubtitleText = CreateCoreText(desc.gameObject, UCCoreText.Types.SubTitle);
			desc.DescText = CreateCoreText(desc.gameObject, UCCoreText.Types.Desc);
			desc.ValueText = CreateCoreText(desc.gameObject, UCCoreText.Types.Value);
			return desc;
		}

		private static UCGearItemDesc CreateGearItemDesc(GameObject parent)
		{
			UCGearItemDesc desc = CreateChild(parent, "GearItemDesc").AddComponent<UCGearItemDesc>();
			GameObject rect = CreateChild(desc.gameObject, "Rect");
			desc.Rect = rect.transform;
			desc.Background = CreateImage(rect, "Background").Image;
			desc.NameBackground = CreateImage(rect, "NameBackground").Image;
			desc.Inlines = new Image[] { CreateImage(rect, "Inline").Image };
			desc.LevelText = CreateText<UCBaseText>(rect, "Level");
			desc.GradeText = CreateText<UCGradeText>(rect, "Grade");
			desc.NameText = CreateGearText(rect, UCGearText.Types.Name);
			desc.DescText = CreateGearText(rect, UCGearText.Types.Desc);
			desc.StoryText = CreateGearText(rect, UCGearText.Types.Story);

			GameObject riskRect = CreateChild(desc.gameObject, "RiskRect");
			desc.RiskRect = riskRect.transform;
			desc.RiskLevelText = CreateText<UCBaseText>(riskRect, "Level");
			desc.RiskGradeText = CreateText<UCGradeText>(riskRect, "Grade");
			desc.RiskNameText = CreateGearText(riskRect, UCGearText.Types.Name);
			desc.RiskDescText = CreateGearText(riskRect, UCGearText.Types.RiskDesc1);
			desc.RiskDesc2Text = CreateGearText(riskRect, UCGearText.Types.RiskDesc2);
			desc.RiskStoryText = CreateGearText(riskRect, UCGearText.Types.Story);
			return desc;
		}

		private static UCGearText CreateGearText(GameObject parent, UCGearText.Types type)
		{
			UCGearText text = CreateText<UCGearText>(parent, type.ToString());
			text.Type = type;
			return text;
		}
	}
}
