// Rules of the key bindings: GameDataInput's default keyboard profile, rebinding a command to a key (which swaps it
// with the commands that had that key, and refuses the locked keys and commands), read by the keyboard at once.
using ObmeRix.Data.Game;
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class InputTests : EngineTest
	{
		[Fact]
		public void RebindingSwapsTheKeyAndTheKeyboardReadsItAtOnce()
		{
			Battle.Start();
			PlayerCharacter player = Battle.Player;
			GameDataInput input = GameApp.data.input;
			KeyCode jump = BattleScene.KeyOf(CommandNames.Jump);
			KeyCode attack = BattleScene.KeyOf(CommandNames.Attack);

			// The locked keys and commands keep their binding.
			Assert.False(input.ChangeInputKey(CommandNames.Jump, KeyCode.Escape));
			Assert.False(input.ChangeInputKey(CommandNames.Submit, attack));
			Assert.Equal(jump, BattleScene.KeyOf(CommandNames.Jump));

			// Jump takes the attack key; the attack gets the jump key in exchange.
			Assert.True(input.ChangeInputKey(CommandNames.Jump, attack));
			Assert.Equal(attack, BattleScene.KeyOf(CommandNames.Jump));
			Assert.Equal(jump, BattleScene.KeyOf(CommandNames.Attack));

			// The player now jumps on the old attack key.
			float groundY = player.position.y;
			Input.SetKey(attack, true);
			Battle.Seconds(0.2f);
			Input.SetKey(attack, false);
			Assert.True(player.position.y > groundY + 0.5f, "the player jumped");
		}
	}
}
