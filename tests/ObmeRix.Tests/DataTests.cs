// Tests of the data layer: the tables read through JsonDataManager from the shipped data, and the
// saved game written and read back by GameDataManager (encrypted slot, backup slot, upgrades).
using System.IO;
using Newtonsoft.Json;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class DataTests : EngineTest
	{
		public DataTests()
		{
			// A new game reads its constants from the tables.
			JsonDataManager.Load();
		}

		[Fact]
		public void TableRowIsFoundByItsKeyAsACopy()
		{
			WeaponData katana = JsonDataManager.FindWeaponDataClone(WeaponNames.Katana);

			Assert.Equal(BitConvert.Enum32ToInt(WeaponNames.Katana), katana.TID);
			Assert.Equal(3, katana.AttackMaxOrder);
			// ParseData has turned the list column into the array.
			Assert.Equal(new[] { WeaponPassiveNames.Cleave, WeaponPassiveNames.ClarityOfMind, WeaponPassiveNames.Haste }, katana.WeaponPassives);

			katana.AttackMaxOrder = 99;
			Assert.Equal(3, JsonDataManager.FindWeaponDataClone(WeaponNames.Katana).AttackMaxOrder);
		}

		[Fact]
		public void SavedGameLoadsBackEqual()
		{
			GameDataManager saved = new GameDataManager();
			saved.Data.currency.Add(CurrencyNames.Coin, 120);
			saved.Data.character.AddCharacter(CharacterNames.Darcy);
			saved.Data.character.SetCharacter(CharacterNames.Darcy);
			saved.Data.character.Level = 4;
			saved.Data.setting.Language = BitConvert.Enum32ToInt(GameLanguages.Korean);
			saved.Data.input.UseJumpOnDirectionUp = false;
			Assert.NotNull(saved.Save());

			// The slot is written encrypted, not as the JSON itself.
			string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.dat"));
			Assert.DoesNotContain("currency", File.ReadAllText(file));

			GameDataManager loaded = new GameDataManager();
			Assert.True(loaded.Load(0));
			Assert.Equal(120, loaded.Data.currency.Get(CurrencyNames.Coin));
			Assert.Equal(CharacterNames.Darcy, loaded.Data.character.CurrentCharacterName);
			Assert.Equal(ToJson(saved.Data), ToJson(loaded.Data));
		}

		[Fact]
		public void EveryThirdSaveAlsoWritesTheBackupSlot()
		{
			GameDataManager manager = new GameDataManager();
			for (int save = 1; save <= 4; save++)
			{
				manager.Data.currency.Add(CurrencyNames.Coin, 10);
				Assert.NotNull(manager.Save());
				Assert.Equal(save < 3 ? 1 : 2, Directory.GetFiles(Application.persistentDataPath, "*.dat").Length);
			}

			// The backup holds the third save; the fourth went to slot 0 only.
			GameDataManager backup = new GameDataManager();
			Assert.True(backup.Load(1));
			Assert.Equal(30, backup.Data.currency.Get(CurrencyNames.Coin));
		}

		[Theory]
		[InlineData(91, true, true)]
		[InlineData(92, false, true)]
		[InlineData(93, false, false)]
		public void LoadUpgradesAnOlderSave(int version, bool inputReset, bool levelReset)
		{
			GameDataManager old = new GameDataManager();
			old.Data.version = version;
			old.Data.input.UseJumpOnDirectionUp = false;
			XCharacterEXP kill = old.Data.character.Find(CharacterNames.Kill);
			kill.Level = 5;
			kill.EXP = 7;
			old.Save();

			GameDataManager loaded = new GameDataManager();
			Assert.True(loaded.Load(0));
			Assert.Equal(GameData.CURRENT_VERSION, loaded.Data.version);
			// Below 92 the input keys go back to their defaults (jump on up is on by default).
			Assert.Equal(inputReset, loaded.Data.input.UseJumpOnDirectionUp);
			// Below 93 the shared level and EXP are taken from Kill's own.
			Assert.Equal(levelReset ? 5 : 1, loaded.Data.character.Level);
			Assert.Equal(levelReset ? 7 : 0, loaded.Data.character.ExperiencePoint);
		}

		[Fact]
		public void UnreadableSaveIsReplacedByANewGame()
		{
			GameDataManager first = new GameDataManager();
			first.Data.currency.Add(CurrencyNames.Coin, 50);
			first.Save();
			string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.dat"));
			File.WriteAllText(file, "not a save");

			GameApp.LoadGameData();

			Assert.Equal(0, GameApp.data.currency.Get(CurrencyNames.Coin));
			// The game's first save writes the new game over the unreadable file.
			GameApp.SaveGameData();
			GameDataManager reread = new GameDataManager();
			Assert.True(reread.Load(0));
			Assert.Equal(ToJson(GameApp.data), ToJson(reread.Data));
		}

		[Fact]
		public void EnteringHankRoomIsSavedWithThePrologueComplete()
		{
			GameApp.LoadGameData();

			GameApp.data.tutorial.Complete(TutorialNames.EnterHankRoom);

			GameDataManager saved = new GameDataManager();
			Assert.True(saved.Load(0));
			Assert.True(saved.Data.tutorial.IsCompletePrologue);
		}

		private static string ToJson(GameData data)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new OrderedContractResolver() };
			return JsonConvert.SerializeObject(data, Formatting.Indented, settings);
		}
	}
}
