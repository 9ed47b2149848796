// Control tests, from the game's start and by keys: a weapon swap at an armory locker leaves the new player in control
// and at the locker.
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class ControlTests : EngineTest
	{
		[Fact]
		public void LockerSwapLeavesPlayerInControlAtTheLocker()
		{
			BattleScene.StartStage(StageNames.Armory, null);
			WalkRightTo(-4f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(120);

			// The equip animation ended and gave the input back; the new player senses the locker it stands at.
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(WeaponNames.Chainsaw, player.weaponSystem.WeaponName);
			Assert.False(GameOption.IsLockCharacterInput, "the input is given back");
			Assert.Contains(Object.FindObjectsOfType<MapObjectSensor>(), s => s.IsSense);
			float x = player.position.x;
			WalkRightTo(x + 1f);
			Assert.True(player.position.x > x + 0.9f, "the new player walks");
		}
	}
}
