// Summons met in play, on the host's stages started in the GameMain scene as the game starts a saved stage, with the
// player moved by the keyboard: Hank sells Jenny the Avatar enhance of her ChainSickle in the armory, and the ninja
// its Convene passive summons comes at once; Jenny, with the Avatar enhance of her ChainSickle in the save, comes into
// Stage_01_02 with the ninja its Convene passive summons (a melee one; the second and third levels add the kunai and
// the dashing ninjas to the spawner's picks, the seed set before the start picking the one looked at); once the
// section's monsters come out, the ninja goes for the nearest and hits it.
using System.Collections.Generic;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class SummonTests : EngineTest
	{
		[Fact]
		public void HankSellsJennyTheAvatarAndItsNinjaComes()
		{
			BattleScene.StartStage(StageNames.Armory, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.EnterChapter1);
				GameApp.data.affinity.Add(NpcNames.Hank, 3);
				GameApp.data.character.AddCharacter(CharacterNames.Jenny);
				GameApp.data.character.SetCharacter(CharacterNames.Jenny);
				GameApp.data.weapon.AddCharacterFirstWeapon(CharacterNames.Jenny);
				GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(CharacterNames.Jenny);
				GameApp.data.currency.Add(CurrencyNames.Chip, 10);
			});
			Assert.Null(Object.FindObjectOfType(typeof(SummonCharacter)));

			// Hank's three ChainSickle enhances, all open at affinity 3; the player moves to the Avatar card (each move
			// holds the dialog's input a moment) and buys it.
			WalkRightTo(0.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.StartWeaponEnhance, DialogManager.OpenedDialog.DialogName);
			int card = System.Array.IndexOf(GameApp.data.enhance.GetHankEnhanceListInArmory(WeaponNames.ChainSickle),
				EnhanceNames.Avatar);
			for (int i = 0; i < card; i++)
			{
				Press(CommandNames.DirectionRight);
				Frames(15);
			}
			Press(CommandNames.Submit);
			Frames(60);
			Assert.True(GameApp.data.enhance.Contains(EnhanceNames.Avatar));
			SummonCharacter ninja = (SummonCharacter)Object.FindObjectOfType(typeof(SummonCharacter));
			Assert.Equal(CharacterNames.MeleeNinja, ninja.Name);
		}

		[Theory]
		[InlineData(1, CharacterNames.MeleeNinja, HitmarkNames.MeleeNinjaAttack, 1)]
		[InlineData(2, CharacterNames.RangeNinja, HitmarkNames.RangeNinjaProjectile, 2)]
		[InlineData(3, CharacterNames.DashNinja, HitmarkNames.DashNinjaAttack, 4)]
		public void AvatarEnhanceSummonsANinjaThatHitsMonsters(int level, CharacterNames kind, HitmarkNames attack,
			int seed)
		{
			StartStage(StageNames.Stage_01_02, () =>
			{
				UnityEngine.Random.InitState(seed);
				GameApp.data.character.AddCharacter(CharacterNames.Jenny);
				GameApp.data.character.SetCharacter(CharacterNames.Jenny);
				GameApp.data.weapon.AddCharacterFirstWeapon(CharacterNames.Jenny);
				GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(CharacterNames.Jenny);
				for (int i = 0; i < level; i++)
				{
					GameApp.data.enhance.Add((int)EnhanceNames.Avatar + i);
				}
			});
			SummonCharacter ninja = (SummonCharacter)Object.FindObjectOfType(typeof(SummonCharacter));
			Assert.Equal(kind, ninja.Name);
			Assert.Null(ninja.TargetVital);

			// The player, kept alive, lets the monsters out; the ninja's hits are told as a monster's attacks are.
			WalkRightTo(-4.5f);
			List<DamageInfo> hits = DamagesUntil(GlobalEventType.MONSTER_CHARACTER_ATTACK_ENEMY,
				hit => hit.attacker == ninja, told => told.Count > 0, 600);
			Assert.NotEmpty(hits);
			Assert.All(hits, hit => Assert.Equal(attack, hit.HitmarkName));
			Assert.True(hits[0].targetVital.CurrentHealth < hits[0].targetVital.MaxHealth, "the ninja hurt a monster");
		}
	}
}
