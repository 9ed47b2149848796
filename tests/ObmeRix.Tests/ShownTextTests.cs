// Tests of the texts the screens build from the data rows (the string keys StringGetter puts together from them): each
// screen, opened as the game opens it, shows a text for each item it lists, read in English and then in Korean, with
// the values filled in: the menu's core and gear details, the key settings, the trait dialog, the weapon enhance and
// weapon passive dialogs, the floaty state texts of the buffs, and the floaty warnings (a locked stage port, no mana)
// and passive name (the Calculator's) over the player.
using System.Collections.Generic;
using System.Linq;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.MenuTests;

namespace ObmeRix.Tests
{
	public class ShownTextTests : EngineTest
	{
		[Fact]
		public void MenuDetailsShowEachCoreAndGearListed()
		{
			Start(GameMainScene.SCENE_NAME);
			foreach (GearData gear in JsonDataManager.GetAllGearDataClone())
			{
				GameApp.data.gear.Add(gear.Name);
			}

			// A weapon core replaces the one held before: the cores of each type in turn, each list shown.
			AssertShownInBothLanguages(() =>
			{
				var texts = new List<string>();
				foreach (CoreTypes type in new[] { CoreTypes.Electric, CoreTypes.Ignition, CoreTypes.Frozen })
				{
					GameApp.data.core.Clear();
					foreach (CoreData data in JsonDataManager.FindCoreDataCloneWithType(type))
					{
						GameApp.data.core.Add(data.Name, Grades.Normal);
					}
					Press(KeyCode.Tab);
					DialogMenu menu = (DialogMenu)DialogManager.OpenedDialog;
					UCCoreItemDesc core = menu.CoreItemScrollView.CoreItemDesc;
					WalkList(menu.CoreItemScrollView.MyCoreItems.Select(item => item.CoreName).ToList(), name =>
					{
						texts.AddRange(new[] { core.NameText, core.DescText, core.ValueText }.Select(t => t.GetContent()));
						if (JsonDataManager.FindCoreDataClone(name).CoreAttackMethod != CoreAttackMethods.None)
						{
							texts.Add(core.SubtitleText.GetContent());
						}
					});
					Press(KeyCode.DownArrow);
					UCGearItemDesc gear = menu.GearItemScrollView.GearItemDesc;
					WalkList(menu.GearItemScrollView.MyGearItems, item =>
						texts.AddRange(new[] { gear.NameText, gear.DescText, gear.StoryText }.Select(t => t.GetContent())));
					Press(KeyCode.UpArrow);
					Press(KeyCode.Tab);
				}
				return texts;
			}, 15 + 11 + 4 + 3 * 7 * 3);
		}

		[Fact]
		public void KeySettingsNameEachCommandListed()
		{
			OpenTitleSetting(1);
			UCInputControl control = (UCInputControl)Object.FindObjectOfType(typeof(UCInputControl));
			// The panel names its commands when it opens: it is opened again in the new language.
			AssertShownInBothLanguages(() =>
			{
				Press(KeyCode.Escape);
				Press(KeyCode.Space);
				return control.KeybindsItems.Select(item => item.CommandText.GetContent()).ToList();
			}, 13);
		}

		[Fact]
		public void TraitDialogShowsEachTraitListed()
		{
			Start(GameMainScene.SCENE_NAME);
			// Kill's traits, two rows whose first card is in the first column: each row walked from there to its end.
			AssertShownInBothLanguages(() =>
			{
				XDialog dialog = DialogManager.Get(DialogNames.CharacterTrait);
				dialog.Open();
				dialog.Setup(null);
				UCCharacterTraitInformation information = ((DialogCharacterTrait)dialog).Information;
				var texts = new Dictionary<TraitNames, string[]>();
				Press(KeyCode.LeftArrow);
				for (int row = 0; row < 2; row++)
				{
					for (int i = 0; i < 6; i++)
					{
						texts[information.TraitName] = new[] { information.TraitNameText.GetContent(), information.TraitDescText.GetContent() };
						Press(KeyCode.RightArrow);
					}
					for (int i = 0; i < 6; i++)
					{
						Press(KeyCode.LeftArrow);
					}
					Press(KeyCode.DownArrow);
				}
				dialog.Close();
				return texts.OrderBy(pair => pair.Key).SelectMany(pair => pair.Value).ToList();
			}, 8 * 2);
		}

		[Fact]
		public void WeaponEnhanceDialogShowsEachEnhanceOfEachWeapon()
		{
			Start(GameMainScene.SCENE_NAME);
			// As Hank outside opens it, with the weapon's enhances as candidates, three cards at a time.
			AssertShownInBothLanguages(() =>
			{
				var texts = new List<string>();
				foreach (WeaponNames weapon in new[] { WeaponNames.Chainsaw, WeaponNames.Katana, WeaponNames.Blade, WeaponNames.ChainSickle })
				{
					GameApp.data.weapon.SetWeaponExceptChangeScene(weapon);
					EnhanceNames[] enhances = JsonDataManager.FindWeaponDataClone(weapon).WeaponEnhances;
					for (int first = 0; first < enhances.Length; first += 3)
					{
						DialogSelectWeaponEnhance dialog = (DialogSelectWeaponEnhance)DialogManager.Get(DialogNames.SelectWeaponEnhance);
						dialog.Open();
						dialog.SetCandidate(enhances.Skip(first).Take(3).ToArray());
						dialog.Setup(null);
						foreach (UCWeaponEnhanceCandidateCard card in dialog.WeaponEnhanceCandidates.Where(card => card.ActiveSelf))
						{
							texts.Add(card.WeaponEnhanceNameText.GetContent());
							texts.AddRange(card.WeaponEnhanceDescTexts.Select(desc => desc.GetContent()));
						}
						dialog.Close();
					}
				}
				return texts;
			}, 11 * 6);
		}

		[Fact]
		public void WeaponPassiveDialogShowsEachPassiveListed()
		{
			Start(GameMainScene.SCENE_NAME);
			// As the armory locker opens it for the current weapon (a card for each of its passives, the rest hidden): none
			// bought, so each shows its locked description.
			AssertShownInBothLanguages(() =>
			{
				var texts = new List<string>();
				foreach (WeaponNames weapon in new[] { WeaponNames.Chainsaw, WeaponNames.Katana })
				{
					GameApp.data.weapon.SetWeaponExceptChangeScene(weapon);
					DialogSelectWeaponPassive dialog = (DialogSelectWeaponPassive)DialogManager.Get(DialogNames.SelectWeaponPassive);
					dialog.Open();
					dialog.Setup(null);
					texts.AddRange(dialog.WeaponPassiveCandidates.Where(card => card.ActiveSelf)
						.SelectMany(card => new[] { card.NameText.GetContent(), card.DescText.GetContent() }));
					dialog.Close();
				}
				return texts;
			}, (4 + 3) * 2);
		}

		[Fact]
		public void EachBuffShowsItsStateOrNothingOverTheCharacter()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			// Every buff of the data on the player in turn: the status effects (and the traits named as the states parrying
			// and evasion) show their state, a buff that is no state shows nothing, and a stun while unstoppable shows the
			// resistance.
			AssertShownInBothLanguages(() =>
			{
				ClearFloaties();
				foreach (BuffNames buff in System.Enum.GetValues(typeof(BuffNames)))
				{
					if (JsonDataManager.FindBuffDataClone(buff) != null)
					{
						player.buffSystem.Add(buff);
						if (buff == BuffNames.EliteUnstoppable)
						{
							player.buffSystem.Add(BuffNames.Stun);
						}
						player.buffSystem.Remove(buff);
						// A burn's hit leaves the player immune a moment: taken off so the next buff lands.
						player.buffSystem.Remove(BuffNames.PlayerImmunity);
					}
				}
				return ShownFloaties();
			}, 11);
		}

		[Fact]
		public void WarningAndPassiveFloatiesShowTheirTexts()
		{
			BattleScene.StartStage(StageNames.Stage_01_01, null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			GameApp.data.gear.Add(GearNames.Calculator);
			// The stage port, locked while the section's monster lives, stands behind the section's door: the player
			// is put at it.
			player.position = ((StagePort)Object.FindObjectOfType(typeof(StagePort))).position;
			BattleScene.Frames(10);
			// The locked port's warning, the sub weapon with no mana left, and the Calculator's passive on a gem picked
			// up (with the state of the buff it gives).
			AssertShownInBothLanguages(() =>
			{
				ClearFloaties();
				BattleScene.Press(CommandNames.Interaction);
				player.MyVital.mana.Use(player.MyVital.CurrentMana);
				BattleScene.Press(CommandNames.SubWeapon);
				player.buffSystem.Remove(BuffNames.Energized);
				GameApp.data.currency.Add(CurrencyNames.Gem, 1);
				return ShownFloaties();
			}, 4);
		}

		/// <summary>
		/// The floaty texts shown so far taken away.
		/// </summary>
		private static void ClearFloaties()
		{
			foreach (XFloatyText text in Object.FindObjectsOfType(typeof(XFloatyText)))
			{
				text.AutoDespawn.ForceDespawn();
			}
			BattleScene.Frames(2);
		}

		/// <summary>
		/// The contents of the floaty texts shown.
		/// </summary>
		private static List<string> ShownFloaties()
		{
			BattleScene.Frames(2);
			return Object.FindObjectsOfType(typeof(XFloatyText)).Cast<XFloatyText>()
				.Where(text => text.ContentText != null && text.gameObject.activeSelf)
				.Select(text => text.ContentText.GetContent()).ToList();
		}

		/// <summary>
		/// Enters the menu's row and reads each item of its list in turn, from the first (the list keeps the place it had
		/// when the menu closed), then leaves the row.
		/// </summary>
		private static void WalkList<T>(List<T> items, System.Action<T> read)
		{
			Press(KeyCode.Space);
			for (int i = 0; i < 6; i++)
			{
				Press(KeyCode.LeftArrow);
			}
			foreach (T item in items)
			{
				read(item);
				Press(KeyCode.RightArrow);
			}
			Press(KeyCode.Escape);
		}

		/// <summary>
		/// The texts a screen shows, read in English and then in Korean: as many as the screen lists, none empty, none a
		/// raw key or with a placeholder left, and each in its language (a key, or the name a getter falls back to, reads
		/// the same in both).
		/// </summary>
		private static void AssertShownInBothLanguages(System.Func<List<string>> read, int count)
		{
			List<string> english = read();
			GameApp.data.setting.SetGameLanguage(GameLanguages.Korean);
			List<string> korean = read();

			Assert.Equal(count, english.Count);
			Assert.Equal(count, korean.Count);
			for (int i = 0; i < count; i++)
			{
				Assert.False(string.IsNullOrEmpty(english[i]), "text " + i);
				Assert.DoesNotMatch("_|\\{", english[i]);
				Assert.DoesNotMatch("_|\\{", korean[i]);
				Assert.Matches("[가-힣]", korean[i]);
				Assert.DoesNotMatch("[가-힣]", english[i]);
			}
		}
	}
}
