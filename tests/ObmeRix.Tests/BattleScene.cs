// The small battle place of the play and monster tests, built the way a scene would have it: a floor on the
// Collision layer, the managers (the camera's without cameras), the HUD and the keyboard input of a battle scene, the player
// spawner (started as the stage starts it) and a RedHairRat spawner (or one of the monster given) a few steps to the
// right, facing left. Start() starts the game as the program starts it (the host's prefabs registered, then
// DefaultGameApp.Create) and loads it.
using System;
using System.Collections.Generic;
using ObmeRix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ObmeRix.Tests
{
	internal static class BattleScene
	{
		private const string SCENE_NAME = "TestBattle";

		public static void Start(CharacterNames monster = CharacterNames.RedHairRat)
		{
			Prefabs.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });

			DefaultGameApp.Create();
			Frames(5);
			Load(monster);
		}

		/// <summary>
		/// The battle place loaded in the game already started, after another scene.
		/// </summary>
		public static void Load(CharacterNames monster = CharacterNames.RedHairRat)
		{
			SceneManager.RegisterScene(SCENE_NAME, () => Build(monster));
			SceneManager.LoadScene(SCENE_NAME);
			Frames(30);
		}

		/// <summary>
		/// The damages the event tells, those the filter keeps, while the play goes on with the player kept at full
		/// health, until they are enough or the frames run out; each frame may do more with them.
		/// </summary>
		public static List<DamageInfo> DamagesUntil(GlobalEventType type, Predicate<DamageInfo> kept,
			Predicate<List<DamageInfo>> enough, int frames, Action<List<DamageInfo>> eachFrame = null)
		{
			List<DamageInfo> hits = new List<DamageInfo>();
			GlobalCallback<DamageInfo> onHit = hit => { if (kept(hit)) hits.Add(hit); };
			GlobalEvent<DamageInfo>.Register(type, onHit);
			try
			{
				Vital vital = CharacterManager.playerCharacter.MyVital;
				for (int i = 0; i < frames && !enough(hits); i++)
				{
					vital.health.SetCurrentValue(vital.MaxHealth);
					EngineLoop.Frame();
					eachFrame?.Invoke(hits);
				}
			}
			finally
			{
				GlobalEvent<DamageInfo>.Unregister(type, onHit);
			}
			return hits;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Frame();
			}
		}

		/// <summary>
		/// The game started as the program starts it, then the GameMain scene on the stage given as the saved one, after
		/// setup (if any) has changed the save; the frames let the player come in (immune for a moment and a half).
		/// </summary>
		public static void StartStage(StageNames stageName, System.Action setup, int frames = 120)
		{
			Prefabs.Register();
			Stages.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			DefaultGameApp.Create();
			Frames(5);

			GameApp.data.stage.CurrentStageTID = (int)stageName;
			if (setup != null)
			{
				setup();
			}
			SceneManager.LoadScene(GameMainScene.SCENE_NAME);
			Frames(frames);
		}

		/// <summary>
		/// The key the game's keyboard binding gives the command.
		/// </summary>
		public static KeyCode KeyOf(CommandNames command)
		{
			return (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[command].Key;
		}

		/// <summary>
		/// Presses and releases the command's key, two frames each.
		/// </summary>
		public static void Press(CommandNames command)
		{
			Press(KeyOf(command));
		}

		/// <summary>
		/// Presses and releases the key, two frames each.
		/// </summary>
		public static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			Frames(2);
			Input.SetKey(key, false);
			Frames(2);
		}

		/// <summary>
		/// Holds the right key until the player has walked past x.
		/// </summary>
		public static void WalkRightTo(float x)
		{
			KeyCode right = KeyOf(CommandNames.DirectionRight);
			Input.SetKey(right, true);
			for (int i = 0; i < 600 && CharacterManager.playerCharacter.position.x < x; i++)
			{
				EngineLoop.Frame();
			}
			Input.SetKey(right, false);
			Frames(10);
		}

		private static void Build(CharacterNames monster)
		{
			GameObject ground = new GameObject("Ground");
			ground.layer = GameLayer.Collision;
			ground.transform.position = new Vector3(0f, -1.5f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);

			new GameObject("Managers", typeof(CharacterManager), typeof(VitalManager), typeof(XFloatyTextManager),
				typeof(JoystickVibrate), typeof(XCameraManager), typeof(XTimeManager), typeof(SensorManager));
			GameObject input = new GameObject("InputSystem");
			input.SetActive(false);
			input.AddComponent<InputSystem>();
			GameObject keyboard = new GameObject("Keyboard");
			keyboard.transform.SetParent(input.transform, false);
			keyboard.AddComponent<InputKeyboard>();
			input.SetActive(true);
			Hud.BuildBattle();

			GameObject monsterSpawner = new GameObject("MonsterSpawner");
			monsterSpawner.SetActive(false);
			monsterSpawner.transform.position = new Vector3(4f, 0f, 0f);
			monsterSpawner.transform.localScale = new Vector3(-1f, 1f, 1f);
			monsterSpawner.AddComponent<CharacterSpawnerInDev>().Monsters = new CharacterNames[] { monster };
			monsterSpawner.SetActive(true);

			new GameObject("PlayerSpawner", typeof(PlayerCharacterSpawner)).GetComponent<PlayerCharacterSpawner>().StartSpawn();
		}
	}
}
