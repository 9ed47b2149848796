// NPC and dialog tests, on the host's stages started in the GameMain scene as the game starts a saved stage, with the
// player moved by the keyboard: an NPC met for the first time talks with its own lines, whose end completes its
// tutorial.
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class NpcDialogTests : EngineTest
	{
		[Fact]
		public void NpcMetFirstTalksWithItsLinesAndCompletesItsTutorial()
		{
			BattleScene.StartStage(StageNames.HankRoom, null);

			WalkRightTo(3.8f);
			Press(CommandNames.Talk);
			Assert.True(UITalkBox.Instance.IsOpened);
			Assert.Equal("Welcome. Drop by whenever you're hungry.", UITalkBox.Instance.TypingText.FullText);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.False(UITalkBox.Instance.IsOpened);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.MeetUncleMax));
		}
	}
}
