// Boss tests: the boss stage Stage_01_Boss (built by the host) is started as the main scene starts the saved stage.
// Its BossRoom plays the boss's entrance and its BossWave spawns Ratmotan; at the battle's start the boss leaves its
// battle-ready pose, takes the player as its target and runs its patterns step by step (a later pattern joins as its
// health drops); its death ends the battle and the stage, and the room's sequence asks for the next stage.
// Elites: an elite the game's spawner puts in the battle place at a risk level where elites appear gets its level, a
// trait and a skill (their buffs shown over it), and the Blink skill makes its tree blink it to its target.
using System;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace ObmeRix.Tests
{
	public class BossTests : EngineTest
	{
		private SID m_readyBoss = SID.Null;

		[Fact]
		public void BossBecomesBattleReadyAndRunsPatternStepsInOrder()
		{
			BossCharacter boss = StartBattle();
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(boss.SID, m_readyBoss);
			Assert.Same(player.MyVital, boss.TargetVital);

			// The swing: Face turns the boss to the player on its left, then the attack waits out its wind-up.
			int health = player.MyVital.CurrentHealth;
			Assert.True(RunUntil(() => boss.IsWaitPattern, 30), "the attack step waits");
			Assert.Equal(1, boss.CurrentPattern.StepOrder.current);
			Assert.False(boss.FacingRight);
			Assert.True(RunUntil(() => IsPlaying(boss, "Attack"), 60), "the attack plays");
			Assert.True(RunUntil(() => player.MyVital.CurrentHealth < health, 60), "the attack hits the player");

			// The attack's end completes the pattern, which cools down and starts again (the only one unlocked).
			Assert.True(RunUntil(() => boss.IsCooldownPattern, 60), "the pattern cools down");
			Assert.False(boss.IsStartPattern);
			Assert.True(RunUntil(() => boss.IsStartPattern, 60), "the pattern starts again");
			Assert.Equal(0, boss.PatternOrder.current);
		}

		[Fact]
		public void LaterPatternUnlocksAsHealthDrops()
		{
			BossCharacter boss = StartBattle();
			Assert.Equal(0, boss.PatternOrder.max);

			// A hit that takes the boss under half of its health unlocks the charge, which follows the swing.
			boss.MyVital.health.SetCurrentValue(105);
			PlayerAttack();
			Assert.True(boss.MyVital.CurrentHealth < 100, "the player's attack hit the boss");
			Assert.Equal(1, boss.PatternOrder.max);
			Assert.True(RunUntil(() => boss.PatternOrder.current == 1 && boss.IsStartPattern, 200), "the charge starts");

			// The charge runs at the player, then swings its second attack.
			float x = boss.position.x;
			Assert.True(RunUntil(() => IsPlaying(boss, "Attack"), 120), "the charge's attack plays");
			Assert.True(boss.position.x < x, "the boss ran at the player");
			Assert.Equal(1, boss.attackSystem.WeaponAttackOrder.current);
		}

		[Fact]
		public void KillingBossEndsStageAndSequenceMovesOn()
		{
			BossCharacter boss = StartBattle();
			BossCharacter died = null;
			int movedTo = 0;
			GlobalCallback<BossCharacter> onDied = b => died = b;
			GlobalCallback<int> onMove = tid => movedTo = tid;
			GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, onDied);
			GlobalEvent<int>.Register(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, onMove);
			try
			{
				boss.MyVital.health.SetCurrentValue(1);
				PlayerAttack();
				Assert.Same(boss, died);
				Assert.True(GameApp.data.progress.IsBattleEnd);
				Assert.True(GameApp.data.progress.IsStageEnd);
				Assert.Contains((int)StageNames.Stage_01_Boss, GameApp.data.stage.ClearedStage);
				Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.KillRatmotan));

				// The first kill goes on to the boss's cinematic stage.
				Assert.True(RunUntil(() => movedTo != 0, 400), "the sequence asks for the next stage");
				Assert.Equal((int)StageNames.Stage_01_Boss_Cinematic, movedTo);
			}
			finally
			{
				GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, onDied);
				GlobalEvent<int>.Unregister(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, onMove);
			}
		}

		[Fact]
		public void AfterTheBossDiesAHitTakesNoHealth()
		{
			BossCharacter boss = StartBattle();
			boss.MyVital.health.SetCurrentValue(1);
			PlayerAttack();
			Assert.True(boss.IsDied);

			// Once the immunity the fight's last hit may have given is over, a rat comes in just behind the player,
			// facing it, and hits it.
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.True(RunUntil(() => !player.buffSystem.ContainsKey(BuffNames.PlayerImmunity), 600));
			int health = player.MyVital.CurrentHealth;
			MonsterCharacter rat = MonsterKindsTests.Spawn(player.position + new Vector3(-0.9f, 0f, 0f), CharacterNames.RedHairRat);
			RunUntil(() => false, 60);
			((MonsterCharacterAttackSystem)rat.attackSystem).entities[0].Activate();
			Assert.Equal(health, player.MyVital.CurrentHealth);
		}

		[Fact]
		public void EliteSpawnsWithItsLevelTraitAndSkill()
		{
			BattleScene.Start();
			GameApp.data.stage.RiskLevel = 3;
			EliteCharacter elite = SpawnElite(new Vector3(-4f, 0f, 0f));
			Assert.Equal(1, elite.Level);

			// One trait and one skill: their buffs (a skill may give passives instead), each new buff shown in the
			// elite's state group; its health bar is the elite's.
			BuffNames[] traitBuffs = { BuffNames.EliteResistanceElectric, BuffNames.EliteResistanceIgnition,
				BuffNames.EliteResistanceFrozen, BuffNames.EliteSwiftness, BuffNames.EliteReinforcedArmor,
				BuffNames.EliteAcceleration };
			BuffNames trait = Array.Find(traitBuffs, b => elite.buffSystem.ContainsKey(b));
			Assert.Single(traitBuffs, b => elite.buffSystem.ContainsKey(b));
			int skills = (elite.buffSystem.ContainsKey(BuffNames.EliteUnstoppable) ? 1 : 0)
				+ (elite.buffSystem.ContainsKey(BuffNames.EliteBlink) ? 1 : 0)
				+ (elite.passiveSystem.ContainsKey(PassiveNames.EliteElectricShock) ? 1 : 0)
				+ (elite.passiveSystem.ContainsKey(PassiveNames.EliteCorpsesExplosion) ? 1 : 0);
			Assert.Equal(1, skills);
			Assert.True(Array.Find(elite.StateGroup.Abilities, a => a.BuffName == trait).gameObject.activeSelf);
			Assert.IsType<UIEliteHealthBar>(elite.MyVital.health.ProgressBar);

			// The state group goes with the elite.
			elite.MyVital.Suicide(CharacterManager.playerCharacter);
			Assert.Null(elite.StateGroup);
		}

		[Fact]
		public void EliteWithBlinkSkillBlinksToItsTarget()
		{
			BattleScene.Start();
			GameApp.data.stage.RiskLevel = 3;
			EliteCharacter elite = SpawnElite(new Vector3(-7f, 0f, 0f));
			PlayerCharacter player = CharacterManager.playerCharacter;

			// The Blink skill's buff gives the elite the Blink stat, and its tree blinks it to the player.
			elite.buffSystem.Add(BuffNames.EliteBlink, 1, elite.Level);
			float jump = 0f;
			for (int i = 0; i < 120 && jump < 3f; i++)
			{
				float x = elite.position.x;
				EngineLoop.Frame();
				jump = Mathf.Max(jump, Mathf.Abs(elite.position.x - x));
			}
			Assert.True(jump >= 3f, "the elite blinked");
			// It lands beside the player on its own side, one player width out from the player's near edge.
			Assert.Equal(player.boxCollider2D.bounds.min.x - player.boxCollider2D.size.x, elite.position.x, 2);
			Assert.True(elite.GetComponent<MonsterBlinkSystem>().IsCooldown);
		}

		private static EliteCharacter SpawnElite(Vector3 position)
		{
			GameObject spawnerObject = new GameObject("EliteSpawner");
			spawnerObject.SetActive(false);
			spawnerObject.transform.position = position;
			CharacterSpawnerInDev spawner = spawnerObject.AddComponent<CharacterSpawnerInDev>();
			spawner.Monsters = new CharacterNames[] { CharacterNames.RedHairRatElite };
			spawnerObject.SetActive(true);
			Assert.True(RunUntil(() => spawner.SpawnedCharacter != null, 120), "the elite is spawned");
			RunUntil(() => false, 10);
			return (EliteCharacter)spawner.SpawnedCharacter;
		}

		/// <summary>
		/// Starts the game with the boss stage as the saved stage and runs it until the boss says it is ready.
		/// </summary>
		private BossCharacter StartBattle()
		{
			Prefabs.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			GlobalEvent<SID>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_BATTLE_READY, OnBattleReady);
			try
			{
				DefaultGameApp.Create();
				RunUntil(() => false, 5);
				Assert.True(GameApp.data.stage.MoveCustomStage((int)StageNames.Stage_01_Boss));
				SceneManager.LoadScene(GameMainScene.SCENE_NAME);
				Assert.True(RunUntil(() => m_readyBoss != SID.Null, 600), "the boss becomes battle-ready");
			}
			finally
			{
				GlobalEvent<SID>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_BATTLE_READY, OnBattleReady);
			}
			return (BossCharacter)Object.FindObjectOfType(typeof(BossCharacter));
		}

		private void OnBattleReady(SID sid)
		{
			m_readyBoss = sid;
		}

		private static void PlayerAttack()
		{
			KeyCode attack = (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[CommandNames.Attack].Key;
			Input.SetKey(attack, true);
			RunUntil(() => false, 2);
			Input.SetKey(attack, false);
			RunUntil(() => false, 30);
		}

		private static bool IsPlaying(Character character, string state)
		{
			return character.characterAnimator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		private static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				EngineLoop.Frame();
			}
			return done();
		}
	}
}
