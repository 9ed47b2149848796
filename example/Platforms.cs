// The host's part for a moving platform (in Unity, part of a stage prefab): a box on the Collision layer that the
// characters stand on, whose PlatformController carries the players standing on it (Player layer, any tag) back and
// forth between its two waypoints.
using UnityEngine;

namespace ObmeRix.Example
{
	public static class Platforms
	{
		private static readonly Vector2 PlatformSize = new Vector2(3f, 0.5f);

		/// <summary>
		/// A platform at position that goes to position + offset and back, at speed units a second.
		/// </summary>
		public static PlatformController Create(Vector3 position, Vector3 offset, float speed)
		{
			GameObject root = new GameObject("MovingPlatform");
			root.SetActive(false);
			root.layer = GameLayer.Collision;
			root.transform.position = position;
			root.AddComponent<BoxCollider2D>().size = PlatformSize;
			PlatformController platform = root.AddComponent<PlatformController>();
			platform.PassengerMask = GameLayer.Mask.Player;
			platform.PassengerTag = GameTags.None;
			platform.LocalWaypoints = new Vector3[] { Vector3.zero, offset };
			platform.MoveSpeed = speed;
			platform.IsCyclic = true;
			root.SetActive(true);
			return platform;
		}
	}
}
