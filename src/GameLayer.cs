/*
 * Names the project's Unity layer numbers and their single-bit masks, and combines masks for layer
 * queries. ConvertMask turns a GameMasks value into a bit, and ConcatMask ORs such bits together.
 * IsInMask tests one layer number against a combined mask. Two GameObject extensions assign a
 * layer to one object or to a whole hierarchy.
 */
using UnityEngine;


namespace ObmeRix
{
	public static class GameLayer
	{
		public const int Default = 0;
		public const int Collision = 8;
		public const int NPC = 10;
		public const int Player = 11;
		public const int Monster = 12;
		public const int Projectile = 13;
		public const int MapObject = 14;
		public const int DropObject = 15;
		public const int Detectable = 16;
		public const int Attackable = 17;
		public const int Breakable = 18;
		public const int Background4 = 20;
		public const int Background3 = 21;
		public const int Background2 = 22;
		public const int Background1 = 23;
		public const int Foreground2 = 24;
		public const int Foreground1 = 25;
		public const int Summon = 26;

		/// <summary>
		/// Shifts 1 left by the integer from Enum32ToInt, so the result is the bit of the layer
		/// whose number equals that value; None gives an empty mask instead of a shifted bit.
		/// </summary>
		public static LayerMask ConvertMask(GameMasks mask)
		{
			if (GameMasks.None == mask)
			{
				return 0;
			}

			return 1 << mask.Enum32ToInt();
		}

		public static class Mask
		{
			public const int Default = 1 << GameLayer.Default;
			public const int Collision = 1 << GameLayer.Collision;
			public const int NPC = 1 << GameLayer.NPC;
			public const int Player = 1 << GameLayer.Player;
			public const int Monster = 1 << GameLayer.Monster;
			public const int Projectile = 1 << GameLayer.Projectile;
			public const int MapObject = 1 << GameLayer.MapObject;
			public const int DropObject = 1 << GameLayer.DropObject;
			public const int Detectable = 1 << GameLayer.Detectable;
			public const int Attackable = 1 << GameLayer.Attackable;
			public const int Breakable = 1 << GameLayer.Breakable;
			public const int Background4 = 1 << GameLayer.Background4;
			public const int Background3 = 1 << GameLayer.Background3;
			public const int Background2 = 1 << GameLayer.Background2;
			public const int Background1 = 1 << GameLayer.Background1;
			public const int Foreground2 = 1 << GameLayer.Foreground2;
			public const int Foreground1 = 1 << GameLayer.Foreground1;
			public const int Summon = 1 << GameLayer.Summon;

			/// <summary>
			/// Example: Collision is 1 &lt;&lt; 8 = 256 and Monster is 1 &lt;&lt; 12 = 4096, so
			/// this mask is 4352.
			/// </summary>
			public const int CollisionMonster = Collision | Monster;
			public const int ProjectileMonster = Projectile | Monster;

			public static int ConcatMask(int layer1, int layer2)
			{
				return layer1 | layer2;
			}

			public static int ConcatMask(GameMasks[] masks)
			{
				// Starts from 0 and ORs each converted mask in, so an empty array gives 0, and
				// repeated or None entries add nothing.
				int layerBit = 0;
				int totalLayerBit = 0;
				for (int i = 0; i < masks.Length; i++)
				{
					layerBit = GameLayer.ConvertMask(masks[i]);
					totalLayerBit |= layerBit;
				}

				return totalLayerBit;
			}

			public static bool IsInMask(int layer, int layerMask)
			{
				// Shift binds tighter than &, so this is layerMask & (1 << layer); IsInMask(12,
				// CollisionMonster) gives 4352 & 4096, which is non-zero, so true.
				return (layerMask & 1 << layer) != 0;
			}
		}

		public static void SetLayer(this GameObject obj, int newLayer)
		{
			if (null == obj)
			{
				return;
			}

			obj.layer = newLayer;
		}

		/// <summary>
		/// Sets this object's layer, then recurses depth-first into each child transform, so every
		/// descendant gets the same layer; Unity's null check also treats destroyed objects as null
		/// and stops there.
		/// </summary>
		public static void SetLayerRecursively(this GameObject obj, int newLayer)
		{
			if (null == obj)
			{
				return;
			}

			obj.layer = newLayer;

			foreach (Transform child in obj.transform)
			{
				child.gameObject.SetLayerRecursively(newLayer);
			}
		}
	}
}
