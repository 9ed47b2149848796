// Misc tests, on the host's Stage_01_01 started in the GameMain scene as the game starts a saved stage: the player's
// attacks break the breakable object left of the spawner, which leaves its gem and is kept as used in the progress;
// a heal and the section's monster spawn their effects; on Stage_01_Boss, the killed boss's despawn operates the
// throne of its room.
using ObmeRix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class MiscTests : EngineTest
	{
		[Fact]
		public void AttackedBreakableObjectBreaksAndDropsGem()
		{
			StartStage(StageNames.Stage_01_01, null);
			BreakableObject breakable = (BreakableObject)Object.FindObjectOfType(typeof(BreakableObject));
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);

			// The player turns left to the object and attacks until it breaks.
			Input.SetKey(KeyOf(CommandNames.DirectionLeft), true);
			Frames(2);
			Input.SetKey(KeyOf(CommandNames.DirectionLeft), false);
			for (int i = 0; i < 10 && breakable.MyVital.health.Current > 0; i++)
			{
				Press(CommandNames.Attack);
				Frames(30);
			}
			Assert.Equal(0, breakable.MyVital.health.Current);
			Assert.True(GameApp.data.progress.ContainsUsedObject(breakable.MyVital.SID));

			Frames(180);
			Assert.True(GameApp.data.currency.Get(CurrencyNames.Gem) > gems, "the broken object's gem flew to the player");
		}

		[Fact]
		public void HealAndMonsterSpawnFindTheirEffects()
		{
			// H (a development build's key) heals the player; the section's entrance spawns its monster.
			string log = Logged(() =>
			{
				StartStage(StageNames.Stage_01_01, null);
				CharacterManager.playerCharacter.MyVital.health.SetCurrentValue(50);
				Press(KeyCode.H);
				WalkRightTo(-4.5f);
				Frames(10);
			});

			Assert.Equal(60, CharacterManager.playerCharacter.MyVital.CurrentHealth);
			Assert.NotNull(Object.FindObjectOfType(typeof(MonsterCharacter)));
			Assert.DoesNotContain("fx_heal_health", log);
			Assert.DoesNotContain("fx_monster_spawnpoint", log);
		}

		[Fact]
		public void KilledBossDespawnsAndOperatesThrone()
		{
			Prefabs.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			DefaultGameApp.Create();
			Frames(5);
			Assert.True(GameApp.data.stage.MoveCustomStage((int)StageNames.Stage_01_Boss));
			SceneManager.LoadScene(GameMainScene.SCENE_NAME);
			Frames(240);
			BossCharacter boss = (BossCharacter)Object.FindObjectOfType(typeof(BossCharacter));
			Throne throne = (Throne)Object.FindObjectOfType(typeof(Throne));
			Assert.False(throne.IsOperated);

			// The boss may be out of reach while it moves: the player attacks until it is dead.
			boss.MyVital.health.SetCurrentValue(1);
			for (int i = 0; i < 10 && !boss.IsDied; i++)
			{
				Press(CommandNames.Attack);
				Frames(30);
			}
			for (int i = 0; i < 600 && !throne.IsOperated; i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(throne.IsOperated, "the boss's despawn operated the throne");
		}
	}
}
