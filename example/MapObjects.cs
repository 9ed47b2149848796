// The host's part for what a stage holds besides its characters: in Unity these are editor prefabs (the drop objects
// the game spawns by name, listed in src/Resources/Assets/Prefab/PrefabAsset.json, and the stage prefabs named by the
// stage assets under src/Resources/Assets/Stage/) and parts of the GameMain scene. Here they are put together in code
// from the game's own components, set up as their inspector fields would be.
//
// Register() (from Stages.Register, before the app's start loads the assets) registers:
// - the drop objects: dropobject_gem, _coin, _rose and _chip (DropCurrency), _healthorb, _healthfood, _manafood and
//   _cheese: thrown out by their ForceRigidbodyController, then flown to the player by their AccelerateMovement, and
//   taken as well when the player touches them (their DropObjectTrigger, StageNpcsAndDialogs.cs);
// - the stages Stage_01_01 and Stage_01_02: a section whose entrance trigger starts its monster spawner groups and
//   closes its section door until their monsters are dead, which unlocks the stage port; the port starts the room's
//   battle (an AnnihilateRoom with one AnnihilateWave of two room spawners); once the room is cleared the stage's
//   reward (a core showcase, or the treasure box on a door-reward stage) spawns, and taking it opens the way on:
//   Stage_01_01's stage door, Stage_01_02's teleporter (unlocked by the port); and on the way, an item box bought with
//   roses; Stage_01_01, the first of chapter 1, completes EnterChapter1 on start (a TutorialController);
// - the stage HankRoom: Hank, an NPC who talks, then UncleMax and Django with his gear shelf (Npcs.cs), the character
//   picks (StageNpcsAndDialogs.cs) and the teleporter on (to JazzBar); the battle stages also hold Hank outside
//   (StageNpcsAndDialogs.cs); and the prologue's stages after Tutorial_PrisonWeapon (PrologueStages.cs).
// SetupCharacter() (from Prefabs.SetupCharacter) gives a player the sensor that finds the map objects and NPCs it
// touches, and a monster the spawner of its drops. BuildGameMainScene() puts in the GameMain scene the SensorManager
// and the talk box (UITalkBox).
// Map objects and NPCs have a "Body" child with their Animator: its parameters and states, an AnimatorClipPlayer
// for the clips (entry, exit to Idle and the operate event) and AnimatorTransitions for the controller's transitions
// on parameters; and a "Sensor" child with the trigger box the player's sensor touches.
// The calls that the inspector wires into the prefabs' UnityEvents are kept by PersistentCalls.
using System;
using System.Collections.Generic;
using System.Reflection;
using ObmeRix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private const string PREFAB_FOLDER = "Prefabs/";
		private const string STAGE_FOLDER = "Stages/";

		private static readonly Vector2 MapObjectSize = new Vector2(2f, 2f);
		private static readonly Vector2 PlayerSensorSize = new Vector2(0.67f, 1.24f);

		/// <summary>
		/// Registers the drop objects and the stage prefabs. A second call does nothing.
		/// </summary>
		public static void Register()
		{
			if (Resources.Load<GameObject>(PREFAB_FOLDER + "dropobject_gem") != null)
			{
				return;
			}

			Register(PREFAB_FOLDER, CreateCurrency("dropobject_gem", CurrencyNames.Gem));
			Register(PREFAB_FOLDER, CreateCurrency("dropobject_coin", CurrencyNames.Coin));
			Register(PREFAB_FOLDER, CreateCurrency("dropobject_rose", CurrencyNames.Rose));
			Register(PREFAB_FOLDER, CreateCurrency("dropobject_chip", CurrencyNames.Chip));
			// The food and the orb are taken only once their acquire delay is over, which ends before their flight.
			HealthOrb healthOrb = CreateDropObject<HealthOrb>("dropobject_healthorb");
			healthOrb.AcquireDelayTime = 0.5f;
			Register(PREFAB_FOLDER, healthOrb.gameObject);
			HealthFood healthFood = CreateDropObject<HealthFood>("dropobject_healthfood");
			healthFood.AcquireDelayTime = 0.5f;
			Register(PREFAB_FOLDER, healthFood.gameObject);
			ManaFood manaFood = CreateDropObject<ManaFood>("dropobject_manafood");
			manaFood.Amount = 10;
			Register(PREFAB_FOLDER, manaFood.gameObject);
			Cheese cheese = CreateDropObject<Cheese>("dropobject_cheese");
			cheese.AcquireDelayTime = 0.5f;
			Register(PREFAB_FOLDER, cheese.gameObject);

			GameObject chapter1 = SetMonsters(CreateBattleStage(StageNames.Stage_01_01, true),
				new CharacterNames[] { CharacterNames.RedHairRat },
				new CharacterNames[] { CharacterNames.ChainsawRat, CharacterNames.RedHairRat },
				CharacterNames.RedHairRatElite);
			AddTutorialController(chapter1, TutorialNames.EnterChapter1);
			Register(STAGE_FOLDER, chapter1);
			Register(STAGE_FOLDER, SetMonsters(
				PlaceDrone(CreateBattleStage(StageNames.Stage_01_02, false), CharacterNames.DroneNo1, -7f, -6.5f),
				new CharacterNames[] { CharacterNames.GunRat, CharacterNames.JumpSpider, CharacterNames.Hornetis,
					CharacterNames.Stalker },
				new CharacterNames[] { CharacterNames.RedHairRat, CharacterNames.RedHairRat }, CharacterNames.None));
			Register(STAGE_FOLDER, CreateHankRoom());
			Register(STAGE_FOLDER, CreateArmory());
			RegisterTutorialChain();
			RegisterShops();
		}

		/// <summary>
		/// A player's sensor of map objects and NPCs (a trigger box with a kinematic body, so contacts are reported);
		/// a monster's drop spawner, whose drop data the monster loads with its own.
		/// </summary>
		public static void SetupCharacter(Character character)
		{
			if (character is PlayerCharacter)
			{
				GameObject sensorObject = CreateChild(character.gameObject, "MapObjectSensor", GameLayer.Detectable);
				BoxCollider2D box = sensorObject.AddComponent<BoxCollider2D>();
				box.size = PlayerSensorSize;
				box.isTrigger = true;
				sensorObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
				character.mapTriggerSensor = sensorObject.AddComponent<PlayerMapObjectSensor>();
				character.mapTriggerSensor.Owner = (PlayerCharacter)character;
				SetupPlayer((PlayerCharacter)character);
			}
			else if (character is MonsterCharacter)
			{
				character.dropObjectSpawner = CreateChild(character.gameObject, "DropObjectSpawner", character.gameObject.layer)
					.AddComponent<DropObjectSpawner>();
				character.dropObjectSpawner.Owner = character;
			}
		}

		/// <summary>
		/// What the GameMain scene holds for the map objects and the talks: the sensor manager and the talk box.
		/// </summary>
		public static void BuildGameMainScene()
		{
			new GameObject("SensorManager", typeof(SensorManager));

			GameObject talkBoxObject = new GameObject("UITalkBox");
			talkBoxObject.SetActive(false);
			UITalkBox talkBox = talkBoxObject.AddComponent<UITalkBox>();
			GameObject textObject = CreateChild(talkBoxObject, "TypingText", GameLayer.Default);
			talkBox.TypingText = textObject.AddComponent<UITypingText>();
			talkBox.TypingText.TextPro = textObject.AddComponent<TextMeshProUGUI>();
			talkBox.TypingText.BlockRefreshText = true;
			talkBox.TypingText.WordsPerSecond = 30f;
			GameObject iconObject = CreateChild(talkBoxObject, "InputIcon", GameLayer.Default);
			Image image = iconObject.AddComponent<Image>();
			talkBox.InputIcon = iconObject.AddComponent<UIInputIcon>();
			talkBox.InputIcon.Image = image;
			talkBox.InputIcon.CommandName = CommandNames.Submit;
			talkBox.InputIcon.CommandNameString = CommandNames.Submit.ToString();
			talkBox.TypingText.InputIcon = talkBox.InputIcon;
			// An array the scene serializes is empty, not null, until a talk is set up.
			SetSerialized(talkBox, "m_talkDatas", new Data.TalkStringData[0]);
			talkBoxObject.SetActive(true);
			BuildTradeDialog();
			BuildCookingDialog();
		}

		private static void Register(string folder, GameObject prefab)
		{
			// Built inactive so no component woke up while it was put together; once registered it is an asset, and
			// it is saved active so its clones are.
			Resources.Register(folder + prefab.name, prefab);
			prefab.SetActive(true);
		}

		#region Drop objects

		private static GameObject CreateCurrency(string name, CurrencyNames currency)
		{
			DropCurrency drop = CreateDropObject<DropCurrency>(name);
			drop.Name = currency;
			return drop.gameObject;
		}

		private static T CreateDropObject<T>(string name) where T : DropObject
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			root.layer = GameLayer.DropObject;
			Rigidbody2D body = root.AddComponent<Rigidbody2D>();
			body.bodyType = RigidbodyType2D.Kinematic;
			ForceRigidbodyController force = root.AddComponent<ForceRigidbodyController>();
			force.MyRigidbody = body;
			AccelerateMovement movement = root.AddComponent<AccelerateMovement>();
			movement.initialVelocity = 0.1f;
			movement.accelaration = 1f;

			GameObject sprite = CreateChild(root, "Sprite", GameLayer.DropObject);
			sprite.AddComponent<SpriteRenderer>();

			T drop = root.AddComponent<T>();
			SetSerialized(drop, "m_rigidbodyController", force);
			SetSerialized(drop, "m_renderer", sprite.AddComponent<XSpriteRenderer>());
			SetSerialized(drop, "m_trigger", AddDropObjectTrigger(root, root.AddComponent<PersistentCalls>(), drop, "Apply"));
			return drop;
		}

		#endregion

		#region Stages

		private static GameObject CreateStage(StageNames stageName, float spawnX)
		{
			GameObject root = new GameObject(stageName.ToString());
			root.SetActive(false);
			StageSystem stageSystem = root.AddComponent<StageSystem>();
			stageSystem.StageName = stageName;
			stageSystem.StageNameString = stageName.ToString();
			root.AddComponent<PersistentCalls>();
			Sounds.AddBGMPlayer(stageSystem);

			GameObject ground = CreateChild(root, "Ground", GameLayer.Collision);
			ground.transform.localPosition = new Vector3(0f, -1.5f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);

			GameObject spawner = CreateChild(root, "PlayerCharacterSpawner", GameLayer.Default);
			spawner.transform.localPosition = new Vector3(spawnX, 0f, 0f);
			stageSystem.PlayerCharacterSpawner = spawner.AddComponent<PlayerCharacterSpawner>();
			SetupPlayerSpawner(stageSystem.PlayerCharacterSpawner);
			return root;
		}

		/// <summary>
		/// A battle stage, from left to right: the player's spawner, an item box, the section's trigger and monster, its
		/// door, the stage port, the room's spawners with the reward (core showcase and treasure box) between them, and
		/// the way out: the stage door, or the teleporter that the port unlocks.
		/// </summary>
		private static GameObject CreateBattleStage(StageNames stageName, bool exitThroughDoor)
		{
			GameObject root = CreateStage(stageName, -8f);
			StageSystem stageSystem = root.GetComponent<StageSystem>();

			// A box on the way, bought with roses, that drops from the item box's table.
			ItemBox itemBox = CreateMapObject<ItemBox>(root, "ItemBox", -6.5f);
			itemBox.Currency = CurrencyNames.Rose;
			itemBox.Price = 3;
			itemBox.RewardSpawner = CreateChild(itemBox.gameObject, "Spawner", GameLayer.Default).AddComponent<DropObjectSpawner>();
			itemBox.RewardSpawner.Name = DropObjectNames.ItemBox;
			itemBox.RewardSpawner.LoadDataOnStart = true;
			itemBox.GetComponentInChildren<AnimatorClipPlayer>(true).AddEvent("Operate", 0.5f, "AnimationOperateEvent");
			CreateBreakableObject(root, -9.5f);

			StageSection section = CreateChild(root, "Section", GameLayer.Default).AddComponent<StageSection>();
			section.SectionCollisions = new MapObject[] { CreateSectionDoor(section.gameObject, 2f) };

			// The monsters of the section: the spawner groups, under the manager that unlocks the port once they
			// are dead; the trigger at the entrance is theirs, so it goes with them when the manager despawns.
			MonsterSpawnerManager manager = CreateChild(root, "MonsterSpawnerManager", GameLayer.Default)
				.AddComponent<MonsterSpawnerManager>();
			stageSystem.MonsterSpawnerManager = manager;
			MonsterSpawnerGroups groups = CreateChild(manager.gameObject, "MonsterSpawnerGroups", GameLayer.Default)
				.AddComponent<MonsterSpawnerGroups>();
			groups.Manager = manager;
			groups.Section = section;
			section.MonsterSpawnerGroups = new MonsterSpawnerGroups[] { groups };
			MonsterSpawnerGroup group = CreateChild(groups.gameObject, "MonsterSpawnerGroup", GameLayer.Default)
				.AddComponent<MonsterSpawnerGroup>();
			group.Groups = groups;
			CharacterSpawnerInStage spawner = CreateSpawner<CharacterSpawnerInStage>(group.gameObject, -1f);
			spawner.Monsters = new CharacterNames[] { CharacterNames.RedHairRat };
			group.Spawners = new CharacterSpawnerInStage[] { spawner };
			groups.SpawnerGroups = new MonsterSpawnerGroup[] { group };

			MapObjectTrigger trigger = CreatePlayerTrigger(groups.gameObject, "BattleTrigger", -5f);
			PersistentCalls calls = root.GetComponent<PersistentCalls>();
			calls.Add(trigger, "OnEnter", groups, "StartSpawn");
			calls.Add(trigger, "OnEnter", groups, "ActivateSection");

			StagePort port = CreateMapObject<StagePort>(root, "StagePort", 5f);
			SetupPortAnimator(port);
			stageSystem.StagePort = port;
			port.CollectSpawner = CreateChild(port.gameObject, "CollectSpawner", GameLayer.Default)
				.AddComponent<DropObjectSpawnerFromPort>();

			// The room: its battle closes the section until its one wave, two monsters, is cleared.
			AnnihilateRoom room = CreateChild(root, "Room", GameLayer.Default).AddComponent<AnnihilateRoom>();
			room.Section = section;
			stageSystem.Room = room;
			AnnihilateWave wave = CreateChild(room.gameObject, "Wave", GameLayer.Default).AddComponent<AnnihilateWave>();
			wave.Room = room;
			wave.SpawnCount = 2;
			wave.WaveSpawners = new CharacterSpawnerInRoom[]
			{
				CreateSpawner<CharacterSpawnerInRoom>(wave.gameObject, 7f),
				CreateSpawner<CharacterSpawnerInRoom>(wave.gameObject, 9f)
			};
			foreach (CharacterSpawnerInRoom roomSpawner in wave.WaveSpawners)
			{
				roomSpawner.Monsters = new CharacterNames[] { CharacterNames.RedHairRat };
			}

			stageSystem.CoreShowCases = new CoreShowcase[] { CreateCoreShowcase(root, 8f) };
			TreasureBox box = CreateMapObject<TreasureBox>(root, "TreasureBox", 8f);
			box.Spawner = CreateChild(box.gameObject, "Spawner", GameLayer.Default).AddComponent<DropObjectSpawner>();
			box.Candidates = new DropObjectNames[] { DropObjectNames.TreasureBox102Gem, DropObjectNames.TreasureBox102Coin,
				DropObjectNames.TreasureBox102Rose, DropObjectNames.TreasureBox102Chip };
			// The box opens halfway through its operate clip.
			box.GetComponentInChildren<AnimatorClipPlayer>(true).AddEvent("Operate", 0.5f, "AnimationOperateEvent");
			stageSystem.TreasureBox = box;
			AddHankOutside(root, 13.5f);

			if (exitThroughDoor)
			{
				StageDoor door = CreateMapObject<StageDoor>(root, "StageDoor", 11f);
				// The door's operate clip is chosen by the character.
				door.GetComponentInChildren<Animator>(true).AddParameter("Character", AnimatorControllerParameterType.Float);
				stageSystem.StageDoors = new StageDoor[] { door };
			}
			else
			{
				// The teleporter: locked until the port unlocks it; its operate clip is chosen by the character, and
				// it plays once the teleport is asked for.
				StageTeleport teleport = CreateMapObject<StageTeleport>(root, "StageTeleport", 11f);
				teleport.DefaultLocked = true;
				Animator animator = teleport.GetComponentInChildren<Animator>(true);
				animator.AddParameter("Character", AnimatorControllerParameterType.Float);
				animator.AddParameter("IsOperatedTeleport", AnimatorControllerParameterType.Bool);
				teleport.GetComponentInChildren<AnimatorTransitions>(true).Add("IsOperatedTeleport", true, "Operate");
				SetSerialized(port, "m_anotherMapObject", teleport);
			}
			return root;
		}

		/// <summary>
		/// HankRoom: Hank, who talks to the player, a few steps right of the player's spawner; far right, the teleporter.
		/// </summary>
		private static GameObject CreateHankRoom()
		{
			GameObject root = CreateStage(StageNames.HankRoom, -4f);
			NPC hank = CreateNPC<NPC>(root, "Hank", 0f);
			hank.Name = NpcNames.Hank;
			hank.UseTalk = true;
			CreateUncleMax(root, 4f);
			CreateDjango(root, 8f);
			AddCharacterPicks(root, 17f);
			CreateTeleport(root, 28f);
			return root;
		}

		private static T CreateSpawner<T>(GameObject parent, float x) where T : Component
		{
			GameObject spawner = CreateChild(parent, typeof(T).Name, GameLayer.Default);
			// Facing left, to where the player comes from.
			spawner.transform.localPosition = new Vector3(x, 0f, 0f);
			spawner.transform.localScale = new Vector3(-1f, 1f, 1f);
			return spawner.AddComponent<T>();
		}

		#endregion

		#region Map objects

		/// <summary>
		/// A map object: its box on the root, the "Body" with the renderer and the animator, and the "Sensor". The
		/// animator's controller: Spawn and Operate triggers to their states, the lock's release to Unlock, and the
		/// states that do not loop back to Idle.
		/// </summary>
		private static T CreateMapObject<T>(GameObject parent, string name, float x) where T : MapObject
		{
			GameObject root = CreateChild(parent, name, GameLayer.MapObject);
			root.transform.localPosition = new Vector3(x, 0f, 0f);
			BoxCollider2D box = root.AddComponent<BoxCollider2D>();
			box.size = MapObjectSize;
			box.isTrigger = true;
			T mapObject = root.AddComponent<T>();

			GameObject body = CreateChild(root, "Body", GameLayer.MapObject);
			body.AddComponent<SpriteRenderer>();
			body.AddComponent<MapObjectRenderer>();
			MapObjectAnimator animator = body.AddComponent<MapObjectAnimator>();
			animator.Owner = mapObject;
			SetupAnimator(body, animator);

			GameObject sensorObject = CreateChild(root, "Sensor", GameLayer.MapObject);
			BoxCollider2D sensorBox = sensorObject.AddComponent<BoxCollider2D>();
			sensorBox.size = MapObjectSize;
			sensorBox.isTrigger = true;
			MapObjectSensor sensor = sensorObject.AddComponent<MapObjectSensor>();
			sensor.Owner = mapObject;
			sensor.BoxCollider2D = sensorBox;
			return mapObject;
		}

		/// <summary>
		/// The section's door: open at first, its box on the Collision layer stops the player while it is locked.
		/// </summary>
		private static SectionDoor CreateSectionDoor(GameObject parent, float x)
		{
			SectionDoor door = CreateMapObject<SectionDoor>(parent, "SectionDoor", x);
			door.gameObject.layer = GameLayer.Collision;
			BoxCollider2D box = door.GetComponent<BoxCollider2D>();
			box.isTrigger = false;
			box.size = new Vector2(1f, 6f);
			door.DefaultUnlocked = true;
			return door;
		}

		/// <summary>
		/// The core showcase, with the core it shows (its own animator and renderer).
		/// </summary>
		private static CoreShowcase CreateCoreShowcase(GameObject parent, float x)
		{
			CoreShowcase showcase = CreateMapObject<CoreShowcase>(parent, "CoreShowcase", x);
			showcase.AcquireCore = CreateAcquireCore(showcase.gameObject);
			return showcase;
		}

		private static T CreateNPC<T>(GameObject parent, string name, float x) where T : NPC
		{
			GameObject root = CreateChild(parent, name, GameLayer.NPC);
			root.transform.localPosition = new Vector3(x, 0f, 0f);
			BoxCollider2D box = root.AddComponent<BoxCollider2D>();
			box.size = MapObjectSize;
			box.isTrigger = true;
			T npc = root.AddComponent<T>();
			npc.Collider2D = box;

			GameObject body = CreateChild(root, "Body", GameLayer.NPC);
			body.AddComponent<SpriteRenderer>();
			npc.Renderer = body.AddComponent<NPCRenderer>();
			npc.Renderer.Owner = npc;
			npc.Animator = body.AddComponent<NPCAnimator>();
			npc.Animator.Owner = npc;
			SetupAnimator(body, npc.Animator);

			GameObject sensorObject = CreateChild(root, "Sensor", GameLayer.NPC);
			BoxCollider2D sensorBox = sensorObject.AddComponent<BoxCollider2D>();
			sensorBox.size = MapObjectSize;
			sensorBox.isTrigger = true;
			npc.Sensor = sensorObject.AddComponent<NPCSensor>();
			npc.Sensor.Owner = npc;
			npc.Sensor.BoxCollider2D = sensorBox;
			return npc;
		}

		private static void SetupAnimator(GameObject body, XAnimator xAnimator)
		{
			Animator animator = body.GetComponent<Animator>();
			if (animator == null)
			{
				animator = body.AddComponent<Animator>();
			}
			SetSerialized(xAnimator, "m_animator", animator);

			animator.AddParameter("Spawn", AnimatorControllerParameterType.Trigger);
			animator.AddParameter("Operate", AnimatorControllerParameterType.Trigger);
			animator.AddParameter("IsOperated", AnimatorControllerParameterType.Bool);
			animator.AddParameter("IsLocked", AnimatorControllerParameterType.Bool);
			animator.AddParameter("IsSensed", AnimatorControllerParameterType.Bool);
			animator.AddParameter("Locked", AnimatorControllerParameterType.Float);
			animator.AddState("Idle", 1f, true);
			animator.AddState("Spawn", 0.5f, false);
			animator.AddState("Operate", 0.5f, false);
			animator.AddState("Unlock", 0.3f, false);
			animator.AddStateMachineBehaviour(ScriptableObject.CreateInstance<AnimatorStateMachineBehaviour>());

			body.AddComponent<AnimatorClipPlayer>();
			AnimatorTransitions transitions = body.AddComponent<AnimatorTransitions>();
			transitions.Add("Spawn", true, "Spawn");
			transitions.Add("Operate", true, "Operate");
			transitions.Add("IsLocked", false, "Unlock");
		}

		#endregion

		private static GameObject CreateChild(GameObject parent, string name, int layer)
		{
			GameObject child = new GameObject(name);
			child.layer = layer;
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>
		/// Sets a serialized field that is not public, as the prefab file does.
		/// </summary>
		private static void SetSerialized(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.SetValue(target, value);
		}
	}

	/// <summary>
	/// The animator controller's transitions on parameters, beside the AnimatorClipPlayer (which does the entry, the
	/// exits and the clips' events): a trigger plays its state and is used up; a bool plays its state when it turns
	/// to the value the transition waits for.
	/// </summary>
	public class AnimatorTransitions : MonoBehaviour
	{
		[Serializable]
		public class Transition
		{
			public string Parameter;
			public bool Value;
			public string State;
		}

		public List<Transition> Transitions = new List<Transition>();

		private Animator m_animator;
		private readonly Dictionary<string, bool> m_lastValues = new Dictionary<string, bool>();

		/// <summary>
		/// A transition on a trigger (value true) or on a bool turning to value.
		/// </summary>
		public void Add(string parameter, bool value, string state)
		{
			Transition transition = new Transition();
			transition.Parameter = parameter;
			transition.Value = value;
			transition.State = state;
			Transitions.Add(transition);
		}

		private void Awake()
		{
			m_animator = GetComponent<Animator>();
			foreach (Transition transition in Transitions)
			{
				m_lastValues[transition.Parameter] = m_animator.GetBool(transition.Parameter);
			}
		}

		private void OnAnimatorMove()
		{
			foreach (Transition transition in Transitions)
			{
				bool value = m_animator.GetBool(transition.Parameter);
				if (IsTrigger(transition.Parameter))
				{
					if (value)
					{
						m_animator.ResetTrigger(transition.Parameter);
						m_animator.Play(transition.State);
					}
					continue;
				}

				bool changed = m_lastValues[transition.Parameter] != value;
				m_lastValues[transition.Parameter] = value;
				if (changed && value == transition.Value)
				{
					m_animator.Play(transition.State);
				}
			}
		}

		private bool IsTrigger(string parameter)
		{
			foreach (AnimatorControllerParameter declared in m_animator.parameters)
			{
				if (declared.name == parameter)
				{
					return declared.type == AnimatorControllerParameterType.Trigger;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The calls the inspector wires into a prefab's UnityEvents (persistent calls): kept as references to the
	/// prefab's components, so a clone's calls point at the clone's parts, and added to the events when the clone
	/// wakes.
	/// </summary>
	public class PersistentCalls : MonoBehaviour
	{
		[Serializable]
		public class Call
		{
			public Component Owner;
			public string Event;
			public Component Target;
			public string Method;
		}

		public List<Call> Calls = new List<Call>();

		public void Add(Component owner, string eventField, Component target, string method)
		{
			Call call = new Call();
			call.Owner = owner;
			call.Event = eventField;
			call.Target = target;
			call.Method = method;
			Calls.Add(call);
		}

		private void Awake()
		{
			foreach (Call call in Calls)
			{
				UnityEvent unityEvent = (UnityEvent)call.Owner.GetType().GetField(call.Event).GetValue(call.Owner);
				MethodInfo method = call.Target.GetType().GetMethod(call.Method, Type.EmptyTypes);
				unityEvent.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.Target, method));
			}
		}
	}
}
