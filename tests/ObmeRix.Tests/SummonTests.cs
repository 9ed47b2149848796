// Summons met in play, on the host's stages started in the GameMain scene as the game starts a saved stage, with the
// player moved by the keyboard: Jenny, with the Avatar enhance of her ChainSickle in the save, comes into
// Stage_01_02 with the melee ninja its Convene passive summons; once the section's monsters come out, the ninja
// goes for the nearest and hits it.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class SummonTests : EngineTest
	{
		[Fact]
		public void AvatarEnhanceSummonsANinjaThatHitsMonsters()
		{
			StartStage(StageNames.Stage_01_02, () =>
			{
				GameApp.data.character.AddCharacter(CharacterNames.Jenny);
				GameApp.data.character.SetCharacter(CharacterNames.Jenny);
				GameApp.data.weapon.AddCharacterFirstWeapon(CharacterNames.Jenny);
				GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(CharacterNames.Jenny);
				GameApp.data.enhance.Add((int)EnhanceNames.Avatar);
			});
			SummonCharacter ninja = (SummonCharacter)Object.FindObjectOfType(typeof(SummonCharacter));
			Assert.Equal(CharacterNames.MeleeNinja, ninja.Name);
			Assert.Null(ninja.TargetVital);

			// The player, who attacks nothing, lets the monsters out and is kept alive.
			WalkRightTo(-4.5f);
			Vital player = CharacterManager.playerCharacter.MyVital;
			for (int i = 0; i < 600 && (ninja.TargetVital == null || ninja.TargetVital.CurrentHealth == ninja.TargetVital.MaxHealth); i++)
			{
				player.health.SetCurrentValue(player.MaxHealth);
				EngineLoop.Frame();
			}
			Assert.True(ninja.TargetVital.CurrentHealth < ninja.TargetVital.MaxHealth, "the ninja hurt its target");
		}
	}
}
