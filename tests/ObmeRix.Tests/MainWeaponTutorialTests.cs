// MainWeaponTutorial test: the stage after the first one (Tutorial_PrisonWeapon) gives the player the Gun and equips it
// in place of the new save's Blade, and completes its tutorial a moment later with its coin reward; the player in the
// stage then holds the Gun, whose shot hurts a monster.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class MainWeaponTutorialTests : EngineTest
	{
		[Fact]
		public void WeaponStageEquipsGunThenCompletesTutorialWithReward()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, null);
			Assert.Equal(WeaponNames.Blade, GameApp.data.weapon.CurrentWeaponName);
			int coins = GameApp.data.currency.Get(CurrencyNames.Coin);

			GameOption.LockCharacterInput();
			GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			BattleScene.Frames(30);
			Assert.Equal(StageNames.Tutorial_PrisonWeapon, GameApp.data.stage.CurrentStageName);
			Assert.Equal(WeaponNames.Gun, GameApp.data.weapon.CurrentWeaponName);
			Assert.False(GameApp.data.tutorial.IsComplete(TutorialNames.EquipEsperanzaMainWeapon));

			BattleScene.Frames(60);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.EquipEsperanzaMainWeapon));
			Assert.Equal(coins + 10, GameApp.data.currency.Get(CurrencyNames.Coin));

			// The player in this stage now holds the Gun: the attack key fires, and the shot hurts what it hits (a
			// monster brought in), once the Gun's equip is over.
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(WeaponNames.Gun, player.weaponSystem.WeaponName);
			MonsterCharacter target = MonsterKindsTests.Spawn(player.position + new Vector3(5f, 0f, 0f),
				CharacterNames.RedHairRat);
			BattleScene.Frames(60);
			int health = target.MyVital.CurrentHealth;
			BattleScene.Press(CommandNames.Attack);
			BattleScene.Frames(30);
			Assert.True(target.MyVital.CurrentHealth < health, "the shot hurt the monster");
		}
	}
}
