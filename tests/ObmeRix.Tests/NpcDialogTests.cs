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

		[Fact]
		public void HankOffersBladeEnhancesAndRefusesTheCardHisAffinityLocks()
		{
			BattleScene.StartStage(StageNames.Armory, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.EnterChapter1);
				GameApp.data.affinity.Add(NpcNames.Hank, 1);
				GameApp.data.currency.Add(CurrencyNames.Chip, 10);
			});

			WalkRightTo(0.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.StartWeaponEnhance, DialogManager.OpenedDialog.DialogName);
			// At affinity 1 only the first card is open: the second refuses. A move holds the dialog's input a
			// moment (0.2 s), so the choice waits it out.
			Press(CommandNames.DirectionRight);
			BattleScene.Frames(15);
			Press(CommandNames.Submit);
			Assert.Equal(0, GameApp.data.enhance.GetCount(WeaponNames.Blade));
			Press(CommandNames.DirectionLeft);
			BattleScene.Frames(15);
			Press(CommandNames.Submit);
			BattleScene.Frames(60);
			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(1, GameApp.data.enhance.GetCount(WeaponNames.Blade));
			Assert.Equal(6, GameApp.data.currency.Get(CurrencyNames.Chip));
		}
	}
}
