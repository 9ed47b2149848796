// Monsters met in play, on the host's battle stages started in the GameMain scene as the game starts a saved stage,
// with the player moved by the keyboard: at the top assault level the elite of Stage_01_01's room (spawned by its
// spawner, with its trait and skill) hits half again as hard and drops half again as many gems and 5 more coins, the
// room's chainsaw rat reaches the player it chases, and the player's risk level charges half again as fast;
// Stage_01_02's section brings out a kiting, a jumping, a flying and a flashing monster, each of which hurts the player
// (the kiting one shooting to its left); and the drone the player picks up on Stage_01_02's way (DroneNo1) or
// Stage_01_04's (DroneNo2) shoots the monsters it sees, and comes along to the next stage.
using System.Linq;
using System;
using System.Collections.Generic;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class MonstersInPlayTests : EngineTest
	{
		[Fact]
		public void TopAssaultLevelRaisesEliteDamageDropsAndRiskCharge()
		{
			StartStage(StageNames.Stage_01_01, () =>
			{
				GameApp.data.progress.IsBattleReady = true;
				GameApp.data.stage.RiskLevel = 3;
				GameApp.data.stage.SetDifficulty(5);
			});
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(0.5f, player.statSystem.FindValue(StatNames.RiskLevelChargeSpeed), 3);
			// What the assault level dialog tells of it.
			Assert.Equal("Risk level rises +50% faster",
				StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyRiskLevelChargeSpeed, 5));

			// The port starts the room's battle; the player steps back, and its monsters come after it.
			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			Input.SetKey(KeyOf(CommandNames.DirectionLeft), true);
			Frames(20);
			Input.SetKey(KeyOf(CommandNames.DirectionLeft), false);
			EliteCharacter elite = ((EliteCharacter)Object.FindObjectOfType(typeof(EliteCharacter)));
			Assert.Equal(CharacterNames.RedHairRatElite, elite.Name);
			Assert.NotNull(elite.StateGroup);
			Assert.IsType<UIEliteHealthBar>(elite.MyVital.health.ProgressBar);

			// Once the chainsaw rat has reached the player, it is left out; the elite's hit: RedHairRatEliteAttack's 12,
			// and half again.
			HitsUntil(false, HitmarkNames.ChainsawRatAttack)
				.Find(hit => hit.HitmarkName == HitmarkNames.ChainsawRatAttack).attacker.MyVital.Suicide();
			Assert.Equal(18, HitsUntil(false, HitmarkNames.RedHairRatEliteAttack)[0].resultDamageValue);

			// RedHairRatElite's 9 gems and half again, 14, in its three drops: three of 4; its 5 coins and the assault
			// level's fixed 5. The player turns to it (its hits turn the player away) and attacks.
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			int coins = GameApp.data.currency.Get(CurrencyNames.Coin);
			elite.MyVital.health.SetCurrentValue(1);
			for (int i = 0; i < 10 && !elite.MyVital.CheckDied(); i++)
			{
				TurnTo(elite);
				Press(CommandNames.Attack);
				Frames(30);
			}
			Assert.True(elite.MyVital.CheckDied(), "the player killed the elite");
			Frames(180);
			Assert.Equal(gems + 12, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Equal(coins + 10, GameApp.data.currency.Get(CurrencyNames.Coin));
		}

		[Fact]
		public void SectionMonstersEachHurtThePlayerAndDie()
		{
			// Each monster dies once it has hurt the player; with all dead, the stage port is unlocked.
			StartStage(StageNames.Stage_01_02, null);
			WalkRightTo(-4.5f);
			HitsUntil(true, HitmarkNames.GunRatFireProjectile, HitmarkNames.JumpSpiderAttack, HitmarkNames.HornetisAttack,
				HitmarkNames.StalkerAttack);
			Frames(2);
			Assert.False(((StagePort)Object.FindObjectOfType(typeof(StagePort))).IsLocked);
		}

		/// <summary>
		/// The hits the player takes (its health kept full) until each of the attacks has hurt it, its attacker left out
		/// at once if asked; asserts they all did.
		/// </summary>
		private static List<DamageInfo> HitsUntil(bool leaveOut, params HitmarkNames[] attacks)
		{
			List<DamageInfo> hits = DamagesUntil(GlobalEventType.PLAYER_CHARACTER_DAMAGED, hit => true,
				told => Array.TrueForAll(attacks, attack => told.Exists(hit => hit.HitmarkName == attack)), 1200,
				told => { if (leaveOut) told.ForEach(hit => hit.attacker.MyVital.Suicide()); });
			Predicate<HitmarkNames> hurt = attack => hits.Exists(hit => hit.HitmarkName == attack);
			Assert.All(attacks, attack => Assert.True(hurt(attack), attack + " hurt the player"));
			return hits;
		}

		/// <summary>
		/// A tap of the direction key toward the character turns the player to it.
		/// </summary>
		private static void TurnTo(Character character)
		{
			KeyCode key = KeyOf(character.position.x > CharacterManager.playerCharacter.position.x
				? CommandNames.DirectionRight : CommandNames.DirectionLeft);
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
		}

		[Theory]
		[InlineData(StageNames.Stage_01_02, CharacterNames.DroneNo1, HitmarkNames.Drone1FireProjectile)]
		[InlineData(StageNames.Stage_01_04, CharacterNames.DroneNo2, HitmarkNames.Drone2FireProjectile)]
		public void DronePickedUpInStageShootsMonsters(StageNames stage, CharacterNames kind, HitmarkNames shot)
		{
			StartStage(stage, null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			WalkRightTo(-6.5f);
			Drone drone = player.droneSystem.MyDrone;
			Assert.Equal(kind, drone.Name);
			Assert.True(GameApp.data.drone.ContainsKey(drone.TID), "the drone is the player's");

			// The section's monsters come out; the drone, behind the player (kept alive), shoots them.
			WalkRightTo(-4.5f);
			AssertDroneHurtsMonster(drone, shot);
		}

		[Fact]
		public void DronePickedUpComesAlongToTheNextStageAndShootsThere()
		{
			// Stage_01_02 saved after its battle: the drone is picked up on the way to the reward and the teleporter.
			StartStage(StageNames.Stage_01_02, () =>
			{
				GameApp.data.stage.SetChapter(ChapterNames.Chapter1);
				GameApp.data.progress.IsBattleEnd = true;
				GameApp.data.stage.SetDoorStageRewardType(DoorStageRewardTypes.Currency);
				GameApp.data.stage.SetDoorStageRewardTID((int)CurrencyNames.Gem);
			});
			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			Frames(30);
			WalkRightTo(11f);
			Press(CommandNames.Interaction);
			Frames(120);
			Assert.Equal(StageNames.Stage_01_03, GameApp.data.stage.CurrentStageName);

			PlayerCharacter player = CharacterManager.playerCharacter;
			Drone drone = player.droneSystem.MyDrone;
			Assert.Equal(CharacterNames.DroneNo1, drone.Name);
			Assert.True(Vector2.Distance(drone.position, player.DronePoint.position) < 1f, "the drone is beside the player");
			// The drone looks for a monster as it comes out: one that comes out alone is its target.
			MonsterKindsTests.Spawn(player.position + new Vector3(2.5f, 0f, 0f), CharacterNames.RedHairRat);
			AssertDroneHurtsMonster(drone, HitmarkNames.Drone1FireProjectile);
		}

		[Fact]
		public void DroneCarriedIntoStage_01_04StaysBesideThePlayerThere()
		{
			// The stage's own drone comes out as the player passes it, not at the player's spawn.
			StartStage(StageNames.Stage_01_04, () =>
			{
				GameApp.data.drone.Add((int)CharacterNames.DroneNo1);
				GameApp.data.drone.Select((int)CharacterNames.DroneNo1);
			}, 60);
			Assert.Equal(CharacterNames.DroneNo1, CharacterManager.playerCharacter.droneSystem.MyDrone.Name);
		}

		/// <summary>
		/// The drone's hits until one hurts a monster (the player kept alive); asserts one did, all with its shot.
		/// </summary>
		private static void AssertDroneHurtsMonster(Drone drone, HitmarkNames shot)
		{
			Predicate<DamageInfo> hurt = hit => hit.targetVital.CurrentHealth < hit.targetVital.MaxHealth;
			List<DamageInfo> hits = DamagesUntil(GlobalEventType.MONSTER_CHARACTER_ATTACK_ENEMY,
				hit => hit.attacker == drone, told => told.Exists(hurt), 600);
			Assert.True(hits.Exists(hurt), "the drone hurt a monster");
			Assert.All(hits, hit => Assert.Equal(shot, hit.HitmarkName));
		}
	}
}
