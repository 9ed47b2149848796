// The place the rules tests fight in: the shared battle scene (BattleScene: the game started as the program starts
// it, a floor, the managers, the keyboard input, the player and a RedHairRat) with the rat's behaviour tree stopped as
// a dead monster's is, so that it stands and hits only when a test sets its attack off.
using UnityEngine;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	internal static class Battle
	{
		public static void Start()
		{
			BattleScene.Start();
			StopMonster();
		}

		/// <summary>
		/// The rat's behaviour tree stopped as a dead monster's is.
		/// </summary>
		public static void StopMonster()
		{
			Monster.behaviourTree.StopBehaviour();
			Monster.commandSystem.ForceResetCommand();
			Frames(10);
		}

		public static PlayerCharacter Player
		{
			get { return CharacterManager.playerCharacter; }
		}

		public static MonsterCharacter Monster
		{
			get { return (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter)); }
		}

		/// <summary>
		/// Puts the player just in front of the monster (which faces left), within its attack area.
		/// </summary>
		public static void PlayerBeforeMonster()
		{
			Player.position = new Vector3(Monster.position.x - 0.9f, Player.position.y, 0f);
			Frames(2);
		}

		/// <summary>
		/// The monster's attack area (its weapon's single hitmark) goes off.
		/// </summary>
		public static void MonsterAttacks()
		{
			((MonsterCharacterAttackSystem)Monster.attackSystem).entities[0].Activate();
		}

		/// <summary>
		/// Waits out the immunity a hit gives the player, so that the next hit lands.
		/// </summary>
		public static void WaitPlayerImmunity()
		{
			Seconds(Data.JsonDataManager.FindBuffDataClone(BuffNames.PlayerImmunity).Duration + 0.1f);
		}

		public static void Seconds(float seconds)
		{
			Frames(Mathf.CeilToInt(seconds / EngineLoop.FrameDelta));
		}
	}
}
