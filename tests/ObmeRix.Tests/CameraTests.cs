// Camera tests: the GameMain scene with the host's camera rig (example/Cameras.cs) and the first stage of a new save,
// whose stage data (changed for a test where it says so) sets up the camera as the stage starts. The camera follows
// the player; a hit shakes it; the stage's boundaries clamp it; the stage-enter cinematic (curtain, letterbox, input
// lock) gives control back; a camera zone (MapObjectTrigger with BattleCameraFollow, BattleCameraZoom and
// CinematicControllers) frames and zooms, then gives the camera back; the player's death shows the black-and-white camera.
using ObmeRix.Data;
using ObmeRix.Example;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class CameraTests : EngineTest
	{
		private delegate void ChangeStage(ref StageAssetData data);

		private StageAsset m_stage;
		private StageAssetData m_stageData;

		[Fact]
		public void CameraFollowsWalkingPlayerWithStageOffset()
		{
			StartGameMain(null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Transform camera = XMainCamera.Instance.transform;
			// The stage's offset: a fifth of half the view (size 9) above the player.
			Assert.Equal(player.position.x, camera.position.x, 2);
			Assert.Equal(player.position.y + 1.8f, camera.position.y, 2);

			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			float lag = 0f;
			for (int i = 0; i < 60; i++)
			{
				EngineLoop.Frame();
				lag = Mathf.Max(lag, player.position.x - camera.position.x);
			}
			Input.SetKey(KeyOf(CommandNames.DirectionRight), false);
			Frames(60);
			Assert.True(player.position.x > 2f, "the player walked right");
			Assert.True(lag > 0.2f, "the camera follows smoothly, behind the player");
			Assert.Equal(player.position.x, camera.position.x, 2);
		}

		[Fact]
		public void HitOnPlayerShakesCameraAndItSettles()
		{
			StartGameMain(null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Transform camera = XMainCamera.Instance.transform;
			SpawnMonsterBeside(player);
			Vector3 rest = camera.position;
			int health = player.MyVital.CurrentHealth;
			for (int i = 0; i < 300 && player.MyVital.CurrentHealth == health; i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(player.MyVital.CurrentHealth < health, "the monster hit the player");

			float shake = 0f;
			for (int i = 0; i < 30; i++)
			{
				EngineLoop.Frame();
				shake = Mathf.Max(shake, (camera.position - rest).magnitude);
			}
			Frames(30);
			Assert.True(shake > 0.3f, "the camera shook");
			Assert.True((camera.position - rest).magnitude < 0.01f, "the camera settled back");
		}

		[Fact]
		public void StageBoundariesClampCamera()
		{
			StartGameMain((ref StageAssetData data) =>
			{
				data.UseCameraBoundaries = true;
				data.UseRightBoundary = true;
				data.RightBoundary = 14f;
				data.UseBottomBoundary = true;
				data.BottomBoundary = -2f;
			});
			PlayerCharacter player = CharacterManager.playerCharacter;
			Transform camera = XMainCamera.Instance.transform;
			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			Frames(60);
			Input.SetKey(KeyOf(CommandNames.DirectionRight), false);
			Frames(30);

			// The view (9 high, 16 wide each side of its centre) keeps inside: x at most 14 - 16, y at least -2 + 9.
			Assert.True(player.position.x > 2f, "the player walked right");
			Assert.Equal(-2f, camera.position.x, 2);
			Assert.Equal(7f, camera.position.y, 2);
		}

		[Fact]
		public void StageEnterCinematicLocksInputThenGivesControlBack()
		{
			StartGameMain((ref StageAssetData data) =>
			{
				data.CinematicFadeDuration = 1f;
				data.UseStageEnterCinematic = true;
				data.CinematicDelayTime = 1f;
				data.CinematicTweenDuration = 0.5f;
				data.CinematicDuration = 1f;
				data.CinematicTargetAmount = 180f;
				data.CinematicIsLinkedHUD = true;
			});
			PlayerCharacter player = CharacterManager.playerCharacter;
			UICinematicManager cinematics = UICinematicManager.Instance;
			// The stage fades in from black while the cinematic waits its delay.
			float curtain = cinematics.Fade.CurtainImage.Image.color.a;
			Assert.True(curtain > 0.2f && curtain < 0.8f, "the curtain fades out");
			Assert.False(GameOption.IsLockCharacterInput);

			Frames(75);
			Assert.True(GameOption.IsLockCharacterInput);
			Assert.Equal(180f, LetterBoxHeight(cinematics), 1);
			float x = player.position.x;
			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			Frames(30);
			Assert.Equal(x, player.position.x, 2);

			Frames(60);
			Assert.False(GameOption.IsLockCharacterInput);
			Assert.Equal(0f, LetterBoxHeight(cinematics), 1);
			Assert.Equal(0f, cinematics.Fade.CurtainImage.Image.color.a, 2);
			Frames(30);
			Assert.True(player.position.x > x + 1f, "the player walks again");
		}

		[Fact]
		public void CameraZoneFramesItsPointZoomsAndGivesCameraBack()
		{
			StartGameMain(null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Camera camera = XMainCamera.Instance.MyCamera;
			UICinematicManager cinematics = UICinematicManager.Instance;

			// A zone at x 0 as a stage would hold it: entering frames the point with the player, zooms in and shows the bars.
			MapObjectTrigger trigger = CreateZone();
			GameObject zone = trigger.gameObject;
			trigger.OnEnter.AddListener(trigger.ActivateProcess);
			trigger.OnExit.AddListener(trigger.DeactiveProcess);
			GameObject point = new GameObject("Point");
			point.transform.position = new Vector3(10f, 4f, 0f);
			trigger.CameraFollow = zone.AddComponent<BattleCameraFollow>();
			trigger.CameraFollow.Target = point.transform;
			trigger.CameraFollow.FollowSmoothness = new Vector2(0.3f, 0.3f);
			trigger.CameraZoom = zone.AddComponent<BattleCameraZoom>();
			trigger.CameraZoom.TargetCameraSize = 1.5f;
			trigger.AppearCinematic = zone.AddComponent<CinematicController>();
			trigger.AppearCinematic.Cinematic = new CinematicInfo { TweenDuration = 0.5f, CinematicDuration = 0.5f, TargetAmount = 180f, EndAmount = 180f };
			trigger.DisappearCinematic = zone.AddComponent<CinematicController>();
			trigger.DisappearCinematic.Cinematic = new CinematicInfo { TweenDuration = 0.25f, StartAmount = 180f };
			zone.SetActive(true);

			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			for (int i = 0; i < 120 && player.position.x < 0f; i++)
			{
				EngineLoop.Frame();
			}
			Input.SetKey(KeyOf(CommandNames.DirectionRight), false);
			Frames(120);
			Assert.Equal((player.position.x + 10f) / 2f, camera.transform.position.x, 1);
			Assert.True(camera.orthographicSize < 6.5f, "the camera zoomed in toward 9 / 1.5");
			Assert.Equal(180f, LetterBoxHeight(cinematics), 1);

			// Leaving it: the camera follows the player alone, zooms back out and the bars go.
			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			Frames(40);
			Input.SetKey(KeyOf(CommandNames.DirectionRight), false);
			Frames(240);
			Assert.True(player.position.x > 2f, "the player left the zone");
			Assert.Equal(player.position.x, camera.transform.position.x, 2);
			Assert.Equal(9f, camera.orthographicSize, 1);
			Assert.Equal(0f, LetterBoxHeight(cinematics), 1);
		}

		[Fact]
		public void ArenaZoneKeepsCameraInItsBoundaries()
		{
			StartGameMain(null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			XCameraManager cameras = XCameraManager.Instance;
			MapObjectTrigger trigger = CreateZone();
			BattleCameraBoundary boundary = trigger.gameObject.AddComponent<BattleCameraBoundary>();
			boundary.Info = new CameraBoundaryInfo { UseCameraBoundaries = true, UseLeftBoundary = true, LeftBoundary = -30f, UseRightBoundary = true, RightBoundary = 16f };
			trigger.OnEnter.AddListener(boundary.Activate);
			trigger.gameObject.SetActive(true);

			Input.SetKey(KeyOf(CommandNames.DirectionRight), true);
			Frames(60);
			Input.SetKey(KeyOf(CommandNames.DirectionRight), false);
			Frames(30);
			// Both cameras keep a view 16 wide each side of its centre between -30 and 16: x at most 0.
			Assert.True(player.position.x > 2f, "the player walked through the zone");
			Assert.Equal(0f, cameras.MainCamera.transform.position.x, 2);
			Assert.Equal(0f, cameras.BlackNWhiteCamera.transform.position.x, 2);
		}

		[Fact]
		public void PlayerDeathShowsBlackAndWhiteCameraForAWhile()
		{
			StartGameMain(null);
			PlayerCharacter player = CharacterManager.playerCharacter;
			XCameraManager cameras = XCameraManager.Instance;
			SpawnMonsterBeside(player);
			player.MyVital.health.SetCurrentValue(1);
			for (int i = 0; i < 300 && !player.MyVital.CheckDied(); i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(player.MyVital.CheckDied(), "the monster killed the player");
			Frames(2);

			// The black-and-white camera is drawn on top, on red, with the characters in black, for 3 seconds.
			Camera main = cameras.MainCamera.MyCamera;
			Camera blackNWhite = cameras.BlackNWhiteCamera.MyCamera;
			SpriteRenderer monster = ((MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter))).characterRenderer.MainRenderer;
			Assert.True(blackNWhite.depth > main.depth);
			Assert.Equal(Color.red, blackNWhite.backgroundColor);
			Assert.Equal(Color.black, monster.color);
			Frames(170);
			Assert.True(blackNWhite.depth > main.depth);
			Frames(10);
			Assert.True(main.depth > blackNWhite.depth);
			Assert.Equal(Color.white, monster.color);
		}

		public override void Dispose()
		{
			if (m_stage != null)
			{
				m_stage.Data = m_stageData;
			}
			base.Dispose();
		}

		/// <summary>
		/// Starts the game and loads the main scene; change, when given, changes a copy of the first stage's data.
		/// </summary>
		private void StartGameMain(ChangeStage change)
		{
			Prefabs.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			DefaultGameApp.Create();
			Frames(5);
			if (change != null)
			{
				m_stage = AssetManager.GetStageAsset(StageNames.Tutorial_Prison);
				m_stageData = m_stage.Data;
				StageAssetData data = m_stageData;
				change(ref data);
				m_stage.Data = data;
			}
			SceneManager.LoadScene(GameMainScene.SCENE_NAME);
			Frames(30);
		}

		/// <summary>
		/// A RedHairRat spawner a few steps to the right of the player, facing them, as a stage would hold it.
		/// </summary>
		private static void SpawnMonsterBeside(PlayerCharacter player)
		{
			GameObject monsterSpawner = new GameObject("MonsterSpawner");
			monsterSpawner.SetActive(false);
			monsterSpawner.transform.position = new Vector3(player.position.x + 3f, 0f, 0f);
			monsterSpawner.transform.localScale = new Vector3(-1f, 1f, 1f);
			monsterSpawner.AddComponent<CharacterSpawnerInDev>().Monsters = new CharacterNames[] { CharacterNames.RedHairRat };
			monsterSpawner.SetActive(true);
		}

		/// <summary>
		/// An inactive trigger zone at x 0 that the player sets off, its events empty, as a stage would hold it.
		/// </summary>
		private static MapObjectTrigger CreateZone()
		{
			GameObject zone = new GameObject("CameraZone");
			zone.SetActive(false);
			MapObjectTrigger trigger = zone.AddComponent<MapObjectTrigger>();
			trigger.TargetTag = GameTags.None;
			trigger.TargetLayerMask = GameLayer.Mask.Player;
			trigger.TriggerCollider = zone.AddComponent<BoxCollider2D>();
			trigger.TriggerCollider.isTrigger = true;
			((BoxCollider2D)trigger.TriggerCollider).size = new Vector2(2f, 4f);
			trigger.OnEnter = new MapObjectTriggerEnterEvent();
			trigger.OnExit = new MapObjectTriggerEnterEvent();
			return trigger;
		}

		private static float LetterBoxHeight(UICinematicManager cinematics)
		{
			return cinematics.LetterBox.LetterBoxs[0].Image.rectTransform.sizeDelta.y;
		}
	}
}
