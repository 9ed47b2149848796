// The host's part for the people not joined by the other stages: in Unity UncleMax stands in a stage prefab and his
// cooking dialog is an object of the GameMain scene. Here they are put together in code, as MapObjects builds the
// other people, from the game's own components set up as their inspector fields would be.
//
// CreateUncleMax() (from MapObjects.CreateHankRoom) puts UncleMax in HankRoom: he draws one dish a tier (kept in the
// save) and, operated, opens his cooking dialog.
// CreateDjango() (from MapObjects.CreateHankRoom) puts Django and his gear shelf right of UncleMax: operated, he draws
// a gear a slot from his gacha (kept in the save) and lays them out; the slots his affinity reaches sell their gear
// at its price.
// BuildCookingDialog() (from MapObjects.BuildGameMainScene) puts in the GameMain scene that dialog: the four dishes'
// icons and grey icons, the arrows, the texts and the player's gems and the price. Deciding a tier the affinity
// reaches pays its price in gems and gives the player the tier's buffs and the cooking heal.
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static void CreateUncleMax(GameObject parent, float x)
		{
			UncleMax uncleMax = CreateNPC<UncleMax>(parent, "UncleMax", x);
			uncleMax.Name = NpcNames.UncleMax;
			uncleMax.UseTalk = true;
			uncleMax.FloatyPoint = uncleMax.transform;
		}

		private static void CreateDjango(GameObject parent, float x)
		{
			Django django = CreateNPC<Django>(parent, "Django", x);
			django.Name = NpcNames.Django;
			django.UseTalk = true;

			django.LinkedShopGearGroup = CreateGearShelf(parent, x, GachaNames.Django1);
		}

		private static void BuildCookingDialog()
		{
			GameObject dialogObject = new GameObject("DialogUncleMaxCooking");
			dialogObject.SetActive(false);
			DialogUncleMaxCooking dialog = dialogObject.AddComponent<DialogUncleMaxCooking>();
			// The dialog goes on beside UncleMax and closes a moment after the purchase.
			dialog.IsBlockStopTimer = true;
			dialog.LeftArrow = CreateUIImage(dialogObject, "LeftArrow");
			dialog.RightArrow = CreateUIImage(dialogObject, "RightArrow");
			dialog.CookingIcons = new UCBaseImage[4];
			dialog.CookingGreyIcons = new UCBaseImage[4];
			for (int i = 0; i < 4; i++)
			{
				dialog.CookingIcons[i] = CreateUIImage(dialogObject, "CookingIcon" + i);
				dialog.CookingGreyIcons[i] = CreateUIImage(dialog.CookingIcons[i].gameObject, "Grey");
			}
			dialog.NameText = CreateUIText(dialogObject, "Name");
			dialog.TierText = CreateUIText(dialogObject, "Tier");
			dialog.DescText = CreateUIText(dialogObject, "Desc");
			dialog.StoryText = CreateUIText(dialogObject, "Story");
			dialog.MyCurrency = CreateUICurrency(dialogObject, "MyGem", CurrencyNames.Gem, false);
			dialog.PriceCurrency = CreateUICurrency(dialogObject, "Price", CurrencyNames.Gem, true);
			dialogObject.SetActive(true);
		}

		private static UCBaseText CreateUIText(GameObject parent, string name)
		{
			GameObject textObject = CreateChild(parent, name, GameLayer.Default);
			UCBaseText text = textObject.AddComponent<UCBaseText>();
			text.Text = textObject.AddComponent<Text>();
			return text;
		}
	}
}
