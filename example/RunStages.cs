// The host's part for the stages of the run past the shop room: in Unity editor prefabs named by their stage assets
// under src/Resources/Assets/Stage/. Here they are put together in code, with MapObjects' helpers, from the game's own
// components, set up as their inspector fields would be. No art: each is a floor, the player's spawner and what
// leads on.
//
// RegisterStageChain() (from Stages.Register) registers:
// - the battle stages Stage_01_04 (with the second drone's pickup), Stage_01_08, Stage01_06_A (the door stage of
//   Stage_01_04), built as Stage_01_01 (CreateBattleStage), left through their stage door, and Stage_02_04 and
//   Stage_02_06, each left through its teleporter, which its story person (the blueprint, the researcher:
//   StageNpcsAndDialogs.AddStoryNPC) opens once used;
// - Aircraft: the people of StageNpcsAndDialogs.AddPeopleInAircraft, Armstrong holding the teleporter locked until his
//   talk is over;
// - MeetingPlace: the phone booth (StageNpcsAndDialogs.AddPhoneBooth), operated, brings out Honk's limousine
//   (HonkLimusine), which moves to HonkCar; talked to (once Sophia likes the player), it opens the manhole to
//   SophiaLaboratory;
// - HonkCar: Honk and the driver at the wheel (HonkCarDriver), operated, drives on; SophiaLaboratory: Sophia and a
//   teleporter on;
// - JazzBar, between HankRoom and the Armory: Armstrong, Jack and EO (StageNpcsAndDialogs.AddPeopleInJazzBar) and a
//   teleporter on;
// - Stage_01_Boss_Cinematic: nothing but its floor (its asset's timer moves on); Stage_01_Elevator: the elevator;
// - Stage_04_FinalBoss: a boss room with its boss, as Stage_01_Boss holds Ratmotan (the one boss built), whose
//   sequence ends the battle with the stage mover (CustomStageMover) back to HankRoom.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		public static void RegisterStageChain()
		{
			Register(STAGE_FOLDER, SetMonsters(
				PlaceDrone(CreateBattleStage(StageNames.Stage_01_04, true), CharacterNames.DroneNo2, -7f, -6.5f),
				new CharacterNames[] { CharacterNames.Hive }, new CharacterNames[0], CharacterNames.None));
			Register(STAGE_FOLDER, CreateBattleStage(StageNames.Stage_01_08, true));
			Register(STAGE_FOLDER, CreateBattleStage(StageNames.Stage01_06_A, true));
			GameObject stage0204 = CreateBattleStage(StageNames.Stage_02_04, false);
			AddStoryNPC<BluePrint>(stage0204, 9.5f);
			Register(STAGE_FOLDER, stage0204);
			GameObject stage0206 = CreateBattleStage(StageNames.Stage_02_06, false);
			AddStoryNPC<Researcher>(stage0206, 9.5f);
			Register(STAGE_FOLDER, stage0206);
			Register(STAGE_FOLDER, CreateAircraft());
			Register(STAGE_FOLDER, CreateMeetingPlace());
			Register(STAGE_FOLDER, CreateHonkCar());
			GameObject laboratory = CreateStage(StageNames.SophiaLaboratory, -8f);
			AddSophiaInLaboratory(laboratory, -4f);
			CreateTeleport(laboratory, 4f);
			Register(STAGE_FOLDER, laboratory);
			Register(STAGE_FOLDER, CreateStage(StageNames.Stage_01_Boss_Cinematic, -8f));
			GameObject elevator = CreateStage(StageNames.Stage_01_Elevator, -8f);
			CreateMapObject<Elevator>(elevator, "Elevator", 0f);
			Register(STAGE_FOLDER, elevator);
			Register(STAGE_FOLDER, CreateMidBossStage());
			Register(STAGE_FOLDER, CreateFinalBossStage());
			GameObject jazzBar = CreateStage(StageNames.JazzBar, -8f);
			AddPeopleInJazzBar(jazzBar, -4f);
			CreateTeleport(jazzBar, 6f);
			Register(STAGE_FOLDER, jazzBar);
		}

		private static GameObject CreateAircraft()
		{
			GameObject root = CreateStage(StageNames.Aircraft, -8f);
			AddPeopleInAircraft(root, -4f, CreateTeleport(root, 9f));
			return root;
		}

		private static GameObject CreateMeetingPlace()
		{
			GameObject root = CreateStage(StageNames.MeetingPlace, -8f);
			AddPhoneBooth(root, -4f);
			return root;
		}

		private static GameObject CreateHonkCar()
		{
			GameObject root = CreateStage(StageNames.HonkCar, -8f);
			AddPeopleInHonkCar(root, -4f);
			return root;
		}

		/// <summary>
		/// The final boss's room, as Stage_01_Boss's: its wave holds the boss placed in the stage; the room's sequence
		/// calls the stage mover when the battle ends.
		/// </summary>
		private static GameObject CreateFinalBossStage()
		{
			BossRoom room;
			GameObject root = CreateBossStage(StageNames.Stage_04_FinalBoss, out room);
			CustomStageMover mover = room.gameObject.AddComponent<CustomStageMover>();
			mover.DelayTimeForMoveStage = 5f;
			mover.StageNameWithNotTutorial = StageNames.HankRoom;
			mover.StageNameWithTutorial = StageNames.HankRoom;
			root.GetComponent<PersistentCalls>().Add(room.Sequence, "OnEndBattleCallback", mover, "MoveStage");
			AddBoss(root, room);
			return root;
		}

		/// <summary>
		/// A boss stage: the player comes in half a second late, and the stage's room of the given kind, with its battle
		/// sequence.
		/// </summary>
		private static GameObject CreateBossStage<T>(StageNames stageName, out T room) where T : XBossRoom
		{
			GameObject root = CreateStage(stageName, 0.3f);
			StageSystem stageSystem = root.GetComponent<StageSystem>();
			stageSystem.PlayerCharacterSpawner.SpawnDelayTime = 0.5f;

			GameObject roomObject = CreateChild(root, typeof(T).Name, GameLayer.Default);
			room = roomObject.AddComponent<T>();
			room.Sequence = roomObject.AddComponent<BattleSequence>();
			room.Sequence.OnEndBattleCallback = new SequenceEvent();
			stageSystem.Room = room;
			return root;
		}

		/// <summary>
		/// The room's wave, holding the boss (Ratmotan, the one boss built) placed in the stage.
		/// </summary>
		private static BossCharacter AddBoss(GameObject root, XBossRoom room)
		{
			BossWave wave = CreateChild(room.gameObject, "BossWave", GameLayer.Default).AddComponent<BossWave>();
			wave.Room = room;
			BossCharacter boss = Prefabs.CreateRatmotan();
			boss.transform.SetParent(root.transform, false);
			boss.transform.position = new Vector3(1.8f, 0f, 0f);
			boss.gameObject.SetActive(true);
			wave.SpawnedCharacter = boss;
			return boss;
		}
	}
}
