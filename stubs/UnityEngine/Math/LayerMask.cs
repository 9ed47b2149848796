// Stand-in for Unity's LayerMask (UnityEngine): a 32-bit mask of layers, convertible to and from int,
// with the project's layer table (Unity's built-in layers 0-5 plus the game's layers of GameLayer).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own (numbers as in ObmeRix.GameLayer).
		private static readonly string[] s_LayerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Collision", "", "NPC", "Player", "Monster", "Projectile", "MapObject", "DropObject",
			"Detectable", "Attackable", "Breakable", "", "Background4", "Background3", "Background2", "Background1",
			"Foreground2", "Foreground1", "Summon", "", "", "", "", ""
		};

		[SerializeField]
		private int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_LayerNames.Length)
			{
				return "";
			}
			return s_LayerNames[layer];
		}
	}
}
