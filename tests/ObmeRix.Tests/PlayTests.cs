// Play test: the game starts as the program starts it (the host's prefabs registered, then DefaultGameApp.Create),
// then a small battle place is built the way a scene would have it, and the player character, spawned by the game's
// PlayerCharacterSpawner from its prefab, walks on keyboard input and hits a monster that the game's spawner put there.
using ObmeRix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ObmeRix.Tests
{
	public class PlayTests : EngineTest
	{
		private const string BATTLE_SCENE_NAME = "PlayTestBattle";

		[Fact]
		public void PlayerWalksRightAndAttackHitsMonster()
		{
			Prefabs.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(BATTLE_SCENE_NAME, BuildBattleScene);

			DefaultGameApp.Create();
			Frames(5);
			SceneManager.LoadScene(BATTLE_SCENE_NAME);
			Frames(30);

			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.NotNull(player);
			Assert.True(player.collisionController.IsGrounded);
			Character monster = Object.FindObjectOfType<MonsterCharacter>();
			Assert.NotNull(monster);

			// Walk right with the game's key binding until the monster is within reach.
			KeyCode right = KeyOf(CommandNames.DirectionRight);
			float startX = player.position.x;
			Input.SetKey(right, true);
			for (int i = 0; i < 120 && player.position.x < monster.position.x - 1.2f; i++)
			{
				EngineLoop.Frame();
			}
			Input.SetKey(right, false);
			Frames(30);
			Assert.True(player.position.x > startX + 1f, "the player walked right");
			Assert.True(player.FacingRight);

			// Attack: the attack clip's event makes the weapon's attack area hit what is in front.
			int health = monster.MyVital.CurrentHealth;
			Assert.True(health > 0);
			KeyCode attack = KeyOf(CommandNames.Attack);
			Input.SetKey(attack, true);
			Frames(2);
			Input.SetKey(attack, false);
			Frames(30);
			Assert.True(monster.MyVital.CurrentHealth < health, "the attack hit the monster");
		}

		private static KeyCode KeyOf(CommandNames command)
		{
			return (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[command].Key;
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Frame();
			}
		}

		/// <summary>
		/// A floor on the Collision layer, the managers and the keyboard input of a battle scene, the player
		/// spawner (started as the stage starts it) and a monster spawner a few steps to the right.
		/// </summary>
		private static void BuildBattleScene()
		{
			GameObject ground = new GameObject("Ground");
			ground.layer = GameLayer.Collision;
			ground.transform.position = new Vector3(0f, -1.5f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);

			new GameObject("Managers", typeof(CharacterManager), typeof(VitalManager), typeof(XFloatyTextManager),
				typeof(JoystickVibrate));
			GameObject input = new GameObject("InputSystem");
			input.SetActive(false);
			input.AddComponent<InputSystem>();
			GameObject keyboard = new GameObject("Keyboard");
			keyboard.transform.SetParent(input.transform, false);
			keyboard.AddComponent<InputKeyboard>();
			input.SetActive(true);

			GameObject monsterSpawner = new GameObject("MonsterSpawner");
			monsterSpawner.SetActive(false);
			monsterSpawner.transform.position = new Vector3(4f, 0f, 0f);
			monsterSpawner.transform.localScale = new Vector3(-1f, 1f, 1f);
			monsterSpawner.AddComponent<CharacterSpawnerInDev>().Monsters = new CharacterNames[] { CharacterNames.RedHairRat };
			monsterSpawner.SetActive(true);

			new GameObject("PlayerSpawner", typeof(PlayerCharacterSpawner)).GetComponent<PlayerCharacterSpawner>().StartSpawn();
		}
	}
}
