// The host's part for the monsters the battle stages hold: in Unity the spawners of a stage prefab (editor asset) name
// the monsters they spawn in the inspector. MapObjects.Register calls SetMonsters on the battle stages it builds.
//
// SetMonsters sets the monsters of the stage's section (one spawner each, the first the section's own spawner, the
// others left of it), those of its room's wave spawners, and the elite of the wave's last spawner (an elite spawner
// spawns its elite in place of its monster).
// PlaceDrone puts in a stage a DroneSpawner and, before it, a trigger whose entering spawns its drone; entering the
// drone's place (a trigger of its box) adds and selects the drone there, so it comes along to the next stages. A drone
// (SetupDrone, from Prefabs.RegisterDrone) is picked up when the player touches it: its own trigger makes it the
// player's (Drone.SetPlayerAsOwner); its detect system (SummonDetectSystem) picks the nearest monster as monsters
// spawn or die, and its tree attacks a live one (ActionExecuteAttackCommand).
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		// How far apart the section's spawners stand, from its own spawner toward the entrance.
		private const float SECTION_SPAWNER_SPACING = -0.8f;

		/// <summary>
		/// The monsters of the stage's section and room, and the elite of its room (None for no elite).
		/// </summary>
		private static GameObject SetMonsters(GameObject stage, CharacterNames[] sectionMonsters,
			CharacterNames[] roomMonsters, CharacterNames elite)
		{
			MonsterSpawnerGroup group = stage.GetComponentInChildren<MonsterSpawnerGroup>(true);
			CharacterSpawnerInStage first = group.Spawners[0];
			group.Spawners = new CharacterSpawnerInStage[sectionMonsters.Length];
			for (int i = 0; i < sectionMonsters.Length; i++)
			{
				group.Spawners[i] = i == 0 ? first : CreateSpawner<CharacterSpawnerInStage>(group.gameObject,
					first.transform.localPosition.x + SECTION_SPAWNER_SPACING * i);
				group.Spawners[i].Monsters = new CharacterNames[] { sectionMonsters[i] };
			}

			AnnihilateWave wave = stage.GetComponentInChildren<AnnihilateWave>(true);
			for (int i = 0; i < roomMonsters.Length; i++)
			{
				wave.WaveSpawners[i].Monsters = new CharacterNames[] { roomMonsters[i] };
			}
			if (elite != CharacterNames.None)
			{
				wave.WaveSpawners[wave.WaveSpawners.Length - 1].EliteMonsters = new CharacterNames[] { elite };
			}
			return stage;
		}

		/// <summary>
		/// A DroneSpawner of the drone at droneX and, at triggerX, the trigger that spawns it as the player passes.
		/// </summary>
		private static GameObject PlaceDrone(GameObject stage, CharacterNames droneName, float triggerX, float droneX)
		{
			DroneSpawner spawner = CreateSpawner<DroneSpawner>(stage, droneX);
			spawner.droneName = droneName;
			MapObjectTrigger trigger = CreatePlayerTrigger(stage, "DroneTrigger", triggerX);
			PersistentCalls calls = stage.GetComponent<PersistentCalls>();
			calls.Add(trigger, "OnEnter", spawner, "StartSpawn");
			// The drone's own box in the stage: the player entering it picks the drone up and selects it.
			MapObjectTrigger pickUp = CreatePlayerTrigger(stage, "DronePickUp", droneX);
			pickUp.GetComponent<BoxCollider2D>().size = Prefabs.DroneBoxSize;
			calls.Add(pickUp, "OnEnter", spawner, "AddDrone");
			calls.Add(pickUp, "OnEnter", spawner, "SelectDrone");
			return stage;
		}

		/// <summary>
		/// A trigger box that the player's entering sets off, once; its kinematic body has it meet the player's root box
		/// too, which stays on the Player layer while the spawn's immunity takes the Vital off it.
		/// </summary>
		internal static MapObjectTrigger CreatePlayerTrigger(GameObject parent, string name, float x)
		{
			MapObjectTrigger trigger = CreateChild(parent, name, GameLayer.Default).AddComponent<MapObjectTrigger>();
			trigger.transform.localPosition = new Vector3(x, 0f, 0f);
			BoxCollider2D box = trigger.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(1f, 6f);
			box.isTrigger = true;
			trigger.TriggerCollider = box;
			trigger.TriggerRigidbody2D = trigger.gameObject.AddComponent<Rigidbody2D>();
			trigger.TriggerRigidbody2D.bodyType = RigidbodyType2D.Kinematic;
			trigger.TargetTag = GameTags.None;
			trigger.TargetLayerMask = GameLayer.Mask.Player;
			trigger.UseOnce = true;
			trigger.OnEnter = new MapObjectTriggerEnterEvent();
			trigger.OnExit = new MapObjectTriggerEnterEvent();
			return trigger;
		}
	}

	public static partial class Prefabs
	{
		/// <summary>
		/// What a drone has besides its body: the trigger the player picks it up by, the detect system it finds
		/// monsters with and its tree.
		/// </summary>
		internal static void SetupDrone(Drone drone)
		{
			GameObject root = drone.gameObject;
			MapObjectTrigger pickUp = MapObjects.CreatePlayerTrigger(root, "PickUp", 0f);
			pickUp.GetComponent<BoxCollider2D>().size = DroneBoxSize;
			root.AddComponent<PersistentCalls>().Add(pickUp, "OnEnter", drone, "SetPlayerAsOwner");

			CreateChild(root, "Detect", GameLayer.Detectable).AddComponent<SummonDetectSystem>();

			drone.behaviourTree = root.AddComponent<BehaviourTreeOwner>();
			drone.behaviourTree.behaviour = CreateDroneTree();
		}

		/// <summary>
		/// The drone's tree: it attacks a live target (its attack system keeps the pace); with none, it drops the one it
		/// has and looks for another.
		/// </summary>
		private static BehaviourTree CreateDroneTree()
		{
			// Dropping the target never ends by itself: the selector is dynamic, so the dropping stops once a live
			// target is found.
			Selector root = new Selector(
				new Sequencer(new ConditionNode(new CheckOwnerSetTarget()), new ConditionNode(new CheckTargetAlive()),
					new ActionNode(new ActionExecuteAttackCommand())),
				new ActionNode(new ActionResetTarget()));
			root.dynamic = true;
			BehaviourTree tree = new BehaviourTree(root);
			tree.name = "Drone";
			return tree;
		}
	}
}
