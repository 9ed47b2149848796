// The host's part for the game's stages: in Unity a stage is an editor prefab (named by the "stagePrefab" Resources
// path of its stage asset under src/Resources/Assets/Stage/) and the main scene is a scene file. Here both are put
// together in code from the game's own components. Register() must run before DefaultGameApp.Create(), whose start
// loads the stage assets and with them these prefabs; BuildGameMainScene() is what the "GameMain" scene holds.
//
// Built: the stages Tutorial_Prison (the first stage of a new save) and Tutorial_PrisonWeapon (its next stage), with
// their ways out (PrologueStages.cs). A stage is a root with its StageSystem and music player, a floor on the Collision
// layer and the PlayerCharacterSpawner the StageSystem starts.
// The scene holds the GameMainScene controller, the camera manager with the main camera (Camera, ProCamera2D and its
// follow), the HUD canvas, the managers and the input (keyboard and pads); the controller puts the current stage in it.
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.ProCamera;

namespace ObmeRix.Example
{
	public static partial class Stages
	{
		private const string FOLDER = "Stages/";

		/// <summary>
		/// Registers the stage prefabs under their stage assets' paths. A second call does nothing.
		/// </summary>
		public static void Register()
		{
			if (Resources.Load<GameObject>(FOLDER + StageNames.Tutorial_Prison) != null)
			{
				return;
			}

			RegisterStage(MapObjects.AddPrisonExit(Tutorial.BuildPrison(CreateStage(StageNames.Tutorial_Prison, new Vector3(-4f, 0f, 0f)))));
			RegisterStage(MapObjects.AddPrisonWeaponExit(MainWeaponTutorial.BuildMainWeapon(Tutorial.BuildPrisonWeapon(CreateStage(StageNames.Tutorial_PrisonWeapon, new Vector3(-6f, 0f, 0f))))));
			RegisterBossStages();
			MapObjects.Register();
			MapObjects.RegisterStageChain();
		}

		/// <summary>
		/// The main scene: what stays while the stages change.
		/// </summary>
		public static void BuildGameMainScene()
		{
			new GameObject("GameMainScene", typeof(GameMainScene));

			// Built inactive so the fields are set before the cameras wake, as a scene file would have them.
			GameObject cameraManagerObject = new GameObject("CameraManager");
			cameraManagerObject.SetActive(false);
			XCameraManager cameraManager = cameraManagerObject.AddComponent<XCameraManager>();
			GameObject mainCameraObject = new GameObject("MainCamera");
			mainCameraObject.transform.SetParent(cameraManagerObject.transform, false);
			mainCameraObject.transform.position = new Vector3(0f, 0f, -10f);
			Camera camera = mainCameraObject.AddComponent<Camera>();
			camera.orthographicSize = 9f;
			XMainCamera mainCamera = mainCameraObject.AddComponent<XMainCamera>();
			mainCamera.MyCamera = camera;
			mainCamera.MyProCamera = mainCameraObject.AddComponent<ProCamera2D>();
			mainCamera.CameraFollow = mainCameraObject.AddComponent<CameraFollowPro>();
			cameraManager.MainCamera = mainCamera;
			Cameras.Complete(cameraManager);
			cameraManagerObject.SetActive(true);

			Hud.Build();

			new GameObject("Managers", typeof(CharacterManager), typeof(VitalManager), typeof(XFloatyTextManager),
				typeof(JoystickVibrate)).GetComponent<JoystickVibrate>().Vibrations = Pads.Vibrations();
			BuildTimeManager();
			Pads.BuildInputSystem();
			Menus.BuildGameMainDialogs();
			MapObjects.BuildGameMainScene();
			DevelopGUI.Build();
		}

		private static void RegisterStage(GameObject prefab)
		{
			// Built inactive so no component woke up while it was put together; once registered it is an asset, and it
			// is saved active so its clones are.
			Resources.Register(FOLDER + prefab.name, prefab);
			prefab.SetActive(true);
		}

		private static GameObject CreateStage(StageNames stageName, Vector3 spawnPosition)
		{
			GameObject root = new GameObject(stageName.ToString());
			root.SetActive(false);
			StageSystem stageSystem = root.AddComponent<StageSystem>();
			stageSystem.StageName = stageName;
			stageSystem.StageNameString = stageName.ToString();
			Sounds.AddBGMPlayer(stageSystem);

			GameObject ground = new GameObject("Ground");
			ground.transform.SetParent(root.transform, false);
			ground.layer = GameLayer.Collision;
			ground.transform.position = new Vector3(0f, -1.5f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);

			GameObject spawner = new GameObject("PlayerCharacterSpawner");
			spawner.transform.SetParent(root.transform, false);
			spawner.transform.position = spawnPosition;
			stageSystem.PlayerCharacterSpawner = spawner.AddComponent<PlayerCharacterSpawner>();
			MapObjects.SetupPlayerSpawner(stageSystem.PlayerCharacterSpawner);

			return root;
		}
	}
}
