// The host's part for a breakable object on a stage (in Unity, part of the stage prefab): the object's box and its
// "Body" with the renderer, a "Vital" child whose trigger box is on the Monster layer that the player's hitmarks damage,
// and the spawner of the drop it leaves once broken. Built into Stage_01_01 by MapObjects.CreateBattleStage.
// Also the boss room's throne (a map object with its "Body" and renderer), which the boss's despawn operates and
// hides. Built into Stage_01_Boss by Stages.CreateBossStage.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static readonly Vector2 BreakableSize = new Vector2(1f, 1f);

		/// <summary>
		/// A breakable object of a few hits, which drops a gem when broken.
		/// </summary>
		private static BreakableObject CreateBreakableObject(GameObject parent, float x)
		{
			GameObject root = CreateChild(parent, "BreakableObject", GameLayer.MapObject);
			root.transform.localPosition = new Vector3(x, 0f, 0f);
			BoxCollider2D box = root.AddComponent<BoxCollider2D>();
			box.size = BreakableSize;
			box.isTrigger = true;
			BreakableObject breakable = root.AddComponent<BreakableObject>();

			GameObject body = CreateChild(root, "Body", GameLayer.MapObject);
			body.AddComponent<SpriteRenderer>();
			body.AddComponent<MapObjectRenderer>();

			GameObject vitalObject = CreateChild(root, "Vital", GameLayer.Monster);
			BoxCollider2D vitalBox = vitalObject.AddComponent<BoxCollider2D>();
			vitalBox.size = BreakableSize;
			vitalBox.isTrigger = true;
			Rigidbody2D body2D = vitalObject.AddComponent<Rigidbody2D>();
			body2D.bodyType = RigidbodyType2D.Kinematic;
			Vital vital = vitalObject.AddComponent<Vital>();
			vital.boxCollider2D = vitalBox;
			vital.collider2D = vitalBox;
			vital.rigidbody2D = body2D;
			vital.health = vitalObject.AddComponent<Health>();
			vital.health.SetMaxValue(3, true);
			breakable.MyVital = vital;

			breakable.RewardSpawner = CreateChild(root, "Spawner", GameLayer.Default).AddComponent<DropObjectSpawner>();
			breakable.RewardSpawner.Name = DropObjectNames.Gem;
			return breakable;
		}

		/// <summary>
		/// The throne of the boss room.
		/// </summary>
		internal static Throne CreateThrone(GameObject parent, float x)
		{
			GameObject root = CreateChild(parent, "Throne", GameLayer.MapObject);
			root.transform.localPosition = new Vector3(x, 0f, 0f);
			Throne throne = root.AddComponent<Throne>();
			GameObject body = CreateChild(root, "Body", GameLayer.MapObject);
			body.AddComponent<SpriteRenderer>();
			body.AddComponent<MapObjectRenderer>();
			return throne;
		}
	}
}
