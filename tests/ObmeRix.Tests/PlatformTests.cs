// Moving platform tests, in the tests' battle scene: a platform goes to its far waypoint and back, carrying the
// player who stands on it while no key is pressed; a cyclic one goes from its last waypoint on to its first.
using ObmeRix.Example;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class PlatformTests : EngineTest
	{
		[Fact]
		public void PlatformMovesBetweenWaypointsCarryingPlayer()
		{
			BattleScene.Start();
			Character player = CharacterManager.playerCharacter;
			player.position = new Vector3(-8f, 2f, 0f);
			PlatformController platform = Platforms.Create(new Vector3(-8f, 1f, 0f), new Vector3(4f, 0f, 0f), 2f);
			Frames(20);
			float gap = player.position.x - platform.position.x;
			float farthest = platform.position.x;

			for (int i = 0; i < 180; i++)
			{
				EngineLoop.Frame();
				farthest = Mathf.Max(farthest, platform.position.x);
				Assert.InRange(player.position.x - platform.position.x, gap - 0.1f, gap + 0.1f);
			}
			Assert.InRange(farthest, -4.01f, -3.9f);
			Assert.True(platform.position.x < farthest - 0.5f);
			Assert.True(player.position.y > 1f);
		}

		[Fact]
		public void CyclicPlatformGoesFromItsLastWaypointStraightBackToItsFirst()
		{
			BattleScene.Start();
			PlatformController platform = Platforms.Create(new Vector3(-8f, 6f, 0f), new Vector3(2f, 0f, 0f), 2f);
			platform.LocalWaypoints = new Vector3[] { Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(2f, 2f, 0f) };
			Vector3 start = platform.position;
			bool atLast = false, onTheWayBack = false;

			for (int i = 0; i < 240; i++)
			{
				EngineLoop.Frame();
				Vector3 offset = platform.position - start;
				atLast |= offset.y > 1.9f;
				// Between the last waypoint and the first, not down the way it came.
				onTheWayBack |= atLast && offset.x < 1.5f && offset.y > 0.5f;
			}
			Assert.True(onTheWayBack);
		}
	}
}
